/*
 * Saves the attached camera's view as numbered PNG files. Update starts TakeNormalScreen every
 * frame; it renders the camera into a temporary RenderTexture, copies that into a Texture2D and
 * writes Render/r_N.png.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class Screenshoot : MonoBehaviour {
    int numImage;

    public void makeScreen() {
        StartCoroutine(TakeNormalScreen());
    }

	void Update () {
        makeScreen();
	}

    IEnumerator TakeNormalScreen() {
        // Waits for the end of the frame so the capture runs after that frame's rendering.
        yield return new WaitForEndOfFrame();

        Camera screenshotCamera = GetComponent<Camera>();
        Texture2D tex = new Texture2D(screenshotCamera.pixelWidth, screenshotCamera.pixelHeight, TextureFormat.RGB24, false);
        RenderTexture renderTex = new RenderTexture(screenshotCamera.pixelWidth, screenshotCamera.pixelHeight, 24);
        screenshotCamera.targetTexture = renderTex;
        screenshotCamera.Render();
        RenderTexture.active = renderTex;
        tex.ReadPixels(new Rect(0, 0, screenshotCamera.pixelWidth, screenshotCamera.pixelHeight), 0, 0);
        tex.Apply(false);
        // The Render directory must already exist, or File.WriteAllBytes throws. numImage advances
        // only after a successful write, giving r_0, r_1 and so on.
        File.WriteAllBytes("Render/r_" + numImage + ".png", tex.EncodeToPNG());
        screenshotCamera.targetTexture = null;
        RenderTexture.active = null; // added to avoid errors
        Destroy(renderTex);
        Destroy(tex);
        numImage++;
    }
}
