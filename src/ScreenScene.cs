/*
 * Deactivates its own GameObject whenever Disable is called.
 */
using UnityEngine;

public class ScreenScene : MonoBehaviour {
	
	public void Disable () {
		gameObject.SetActive(false);
	}
}
