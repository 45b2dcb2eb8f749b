/*
 * Pooled smoke emitter that follows a target. When the target deactivates, it stops emitting and
 * waits maxEnergy seconds so existing particles can fade before the object deactivates. init
 * parents it under a level_factory.smoke group and hides it; refresh attaches a new target and
 * restarts both emission and the timer.
 */
using UnityEngine;

public class smoke_controller : MonoBehaviour {
	
	public Transform target;
	
	private Transform cashTransform;
	
	private float timeLife;
	
	private EllipsoidParticleEmitter emitter;
	
	// Use this for initialization
	void Start () {
		
		emitter = GetComponent<EllipsoidParticleEmitter>();
		timeLife = GetComponent<EllipsoidParticleEmitter>().maxEnergy;
		cashTransform = transform;
	}
	
	public void init (int type) {

		emitter = GetComponent<EllipsoidParticleEmitter>();
		
		timeLife = GetComponent<EllipsoidParticleEmitter>().maxEnergy;
		
		cashTransform = transform;
		cashTransform.parent = level_factory.smoke.GetChild(type);
		gameObject.SetActive(false);
	}
	
	public void refresh (Transform newTarget) {
		gameObject.SetActive(true);
		cashTransform = transform;
		target = newTarget;
		timeLife = emitter.maxEnergy;
		emitter.emit = true;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(target != null)
			if(target.gameObject.activeSelf)
				cashTransform.position = target.position;
			else{
				target = null;
				emitter.emit = false;				
			}
		
		// The countdown runs only after emission stops, whether because the target deactivated or
		// emission was otherwise turned off.
		if(!emitter.emit){
		
			timeLife -= Time.deltaTime;
		
			if(timeLife < 0){
				gameObject.SetActive(false);
			}
		}
	}
}
