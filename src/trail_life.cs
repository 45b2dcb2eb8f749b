/*
 * Pooled sprite that fades out and deactivates timeLife0 seconds after each refresh. init must run
 * first: it caches the renderer and keeps the inspector timeLife as the reset value.
 */
using UnityEngine;

public class trail_life : MonoBehaviour {

	private Transform cashTransform;
	private SpriteRenderer spriteRenderer;
	private GameObject cashGameObject;
	
	public float timeLife;
	
	private float timeLife0;
	
	public void init (int type) {
		spriteRenderer = GetComponent<SpriteRenderer>();
		cashTransform = transform;
		cashTransform.parent = level_factory.trails.GetChild(type);
		cashGameObject = gameObject;
		cashGameObject.SetActive(false);
		timeLife0 = timeLife;
	}
	
	public void refresh (Vector3 pos, float ang) {
		cashGameObject.SetActive(true);
		cashTransform.position = pos;
		cashTransform.rotation = Quaternion.Euler(0,0,ang);
		spriteRenderer.color = Color.white;
		timeLife = timeLife0;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Alpha drops by deltaTime/timeLife0 per frame; at 0.5 s and 60 fps that is about 0.033,
		// reaching near 0 at the end. The check stops alpha from going negative.
		float intens = Time.deltaTime / timeLife0;
		
		if(spriteRenderer.color.a > intens)
			spriteRenderer.color -= new Color(0,0,0,intens);
		
		timeLife -= Time.deltaTime;
		if(timeLife < 0){
			gameObject.SetActive(false);
			timeLife = timeLife0;
		}
	}
}
