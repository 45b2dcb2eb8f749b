using UnityEngine;

public class time_life : MonoBehaviour {
	
	public float timeLife;
	private float timeLife0;
	
	// Use this for initialization
	void Start () {
		timeLife0 = timeLife;
	}
	
	public void init () {
		timeLife0 = timeLife;
	}
	
	public void refresh () {
		timeLife = timeLife0;
	}
	
	// Update is called once per frame
	void Update () {
		timeLife -= Time.deltaTime;
		if(timeLife < 0){
			gameObject.SetActive(false);
			timeLife = timeLife0;
		}
	}
	
}
