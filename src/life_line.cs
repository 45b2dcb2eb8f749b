/*
 * A health bar under an enemy. init caches the enemy, its smoke emitter and the bar's fill;
 * refresh resets health and hides the bar and smoke. setDamage lowers health, scales the fill and
 * starts smoke below 80%; a killing hit instead deactivates the enemy, spawns an explosion and
 * adds the enemy's price to money. totalDMG sums the damage counted across all bars.
 */
using UnityEngine;

public class life_line : MonoBehaviour {
	public static float totalDMG = 0;
	private Quaternion rotation;
	private Transform curLifeTransform;
	private Transform smokeTransform;
	private Transform tankTransform;
	private Transform bangs;
	private EllipsoidParticleEmitter smokeEmitter;
	private float life0;
	private float life;
	private float enemySize;
	
	public void init(){
		bangs = GameObject.Find ("bangs").transform;
		tankTransform = transform.parent;
		enemySize = tankTransform.GetComponent<SpriteRenderer> ().sprite.bounds.size.x;
		smokeTransform = tankTransform.FindChild ("smoke").GetChild (0);
		smokeEmitter = smokeTransform.GetComponent<EllipsoidParticleEmitter> ();
		curLifeTransform = transform.FindChild ("live_cur");
		rotation = Quaternion.identity;
		GetComponent<time_life>().init();
	}
	
	public void refresh(float life0){
		this.life0 = life0;
		life = life0;
		gameObject.SetActive (false);
		gameObject.GetComponent<time_life> ().refresh ();
		smokeEmitter.ClearParticles ();
		smokeTransform.gameObject.SetActive (false);
		transform.localPosition = new Vector3 (0, 0, 0);
	}
	
	//true - not die, false - die
	public bool setDamage(float damage){
		// A killing hit adds only the remaining life to totalDMG, so 50 damage against 30 life
		// adds 30; a hit that does not kill adds its full damage further down.
		if (damage >= life) {
			totalDMG += life;
		}
		life -= damage;
		
		if (life <= 0) {			//если убило
			life = 0;
			tankTransform.GetComponent<enemies_controller>().deActivate();
			level_factory.createBang(tankTransform.position, 7, level_factory.bangs.childCount, enemySize*2, false);
			interface_controller.setMoney (tankTransform.GetComponent<enemies_controller>().getPrice() + interface_controller.money);
			
			return false;
		}
		totalDMG += damage;
		gameObject.SetActive (true);
		gameObject.GetComponent<time_life> ().refresh ();
		
		// m is the fraction of health left, used as the fill's x scale; at m = 0.5 the smoke
		// emission becomes 30 * 0.5 = 15.
		float m = life / life0;
		curLifeTransform.localScale = new Vector3 (m, 1, 1);
		
		
		if (m < 0.8f) {
			smokeTransform.gameObject.SetActive (true);
			smokeEmitter.minEmission = 30 * (1f-m);
			smokeEmitter.maxEmission = smokeEmitter.minEmission;
		}
		return true;
	}
	
	void Update(){
		// Set every frame so the bar stays level while the enemy turns.
		transform.rotation = rotation;
	}
}
