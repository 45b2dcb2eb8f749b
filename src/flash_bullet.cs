/*
 * Pooled lightning segment for a chaining tower. It stretches and rotates its sprite between two
 * transforms, damages its target at a fixed rate, and spawns further segments from that target to
 * nearby tanks and ships until the chain count runs out. A segment stays alive only while its ends
 * and tower are active, the gap fits maxDist, and an active chain leads back to the tower's
 * toolTransform.
 */
using UnityEngine;

public class flash_bullet : MonoBehaviour {
	
	private Transform cashTransform;
	
	public Transform from;
	public Transform to;
	public Transform tower;
	public Transform flashPrev;
	
	private float size0;
	private int type;
	
	private float damage;
	private float maxDist;
	private int chainNum;
	private float vFire;
	private float timeShoot0;
	private float timeShoot;
	
	public float distFind;
	private float distFindSq;
	
	public void init (int type) {
		cashTransform = transform;
		cashTransform.parent = level_factory.flashTransform.GetChild(type);
		this.type = type;
		// Sprite width at unit scale, used later to turn a distance into an x scale.
		size0 = GetComponent<SpriteRenderer>().sprite.bounds.size.x;
		distFindSq = distFind * distFind;
		gameObject.SetActive(false);
	}
	
	public void refresh (Transform from, Transform to, Transform tower, Transform flashPrev, float damage, float vFire, float maxDist, int chainNum) {
		this.from = from;
		this.to = to;
		this.tower = tower;
		this.flashPrev = flashPrev;
		this.damage = damage;
		this.maxDist = maxDist;
		// maxDist arrives squared, like the distFindSq that searchTarget passes on, so the root
		// gives the plain distance that setPatametrs compares.
		this.maxDist = Mathf.Sqrt(maxDist);
		this.chainNum = chainNum;
		this.vFire = vFire;
		// Turns the rate into a damage interval: vFire 4 gives one hit every 0.25 s.
		timeShoot0 = 1 / vFire;
		timeShoot = timeShoot0;
		setPatametrs();
		gameObject.SetActive(true);
	}
	
	void Update () {
		timeShoot -= Time.deltaTime;
		if(!from.gameObject.activeSelf || !to.gameObject.activeSelf || !tower.gameObject.activeSelf){
			gameObject.SetActive(false);
			return;
		}
		if(isChain()){
			setPatametrs();
			// setPatametrs may have just deactivated this object, hence the second check before
			// dealing damage.
			if(timeShoot < 0 && gameObject.activeSelf){
				timeShoot = timeShoot0;
				
				searchTarget();
				
				if(to.gameObject.activeSelf)
					to.GetComponent<enemies_controller>().lifeLine.GetComponent<life_line>().setDamage(damage);
			}
		}else{
			gameObject.SetActive(false);
		}
	}
	
	private void setPatametrs () {
		
		cashTransform.position = new Vector3(from.position.x, from.position.y, cashTransform.position.z);
		
		float dist = Vector3.Distance(cashTransform.position, to.position);
		
		if(dist > maxDist){
			gameObject.SetActive(false);
			return;
		}
		
		// Example: a 2-unit-wide sprite with 5 units between the ends gets scale 2.5 and spans
		// source to target; Atan2 turns it toward the target.
		float scale = dist / size0;
		
		cashTransform.eulerAngles = new Vector3(0,0,Mathf.Atan2(to.position.y - cashTransform.position.y, to.position.x - cashTransform.position.x) * Mathf.Rad2Deg);
		
		cashTransform.localScale = new Vector3(scale, 1, 1);
	}
	
	private bool isChain () {
		
		// A segment that starts at the tool is the chain root. Any other segment survives only
		// while its previous segment is active and some active segment of the same tower still
		// starts at the tool; only pool group 0 is scanned.
		Transform t = tower.GetComponent<tower5_controller>().toolTransform;
		
		if(from == t)
			return true;
		
		if(!flashPrev.gameObject.activeSelf)
			return false;
		
		for (int i = 0; i < level_factory.flashTransform.GetChild(0).childCount; i++) {
			
			Transform l = level_factory.flashTransform.GetChild(0).GetChild(i);
			
			if(l.gameObject.activeSelf)
				if(l.GetComponent<flash_bullet>().tower == tower)
					if(l.GetComponent<flash_bullet>().from == t)
						return true;
		}
		
		return false;
	}
	
	private void searchTarget () {

		if(chainNum > 0){
			//enemy
			for (int i = 0; i < tank_controller.currentTanks.Count; i++) {
				Transform a = tank_controller.currentTanks[i];
			
				if(a != to){
					
					// Rejects an enemy that another active segment of this tower already strikes,
					// so the tower does not open a second segment onto it.
					bool isGood = true;
			
					for (int ii = 0; ii < level_factory.flashTransform.GetChild(0).childCount; ii++) {
						
						Transform l = level_factory.flashTransform.GetChild(0).GetChild(ii);
						
						if(l.gameObject.activeSelf)
							if(l != cashTransform)
								if(l.GetComponent<flash_bullet>().to == a)
									if(l.GetComponent<flash_bullet>().tower == tower)
										isGood = false;
					}
			
					if(isGood)
						if(Mathf.Abs(a.position.x - to.position.x) < distFind)
							if(Mathf.Abs(a.position.y - to.position.y) < distFind){
								
								float dist2 = (to.position - a.position).sqrMagnitude;

								if(dist2 < distFindSq)
									level_factory.createFlash(0, to, a, tower, cashTransform, damage, vFire, distFindSq, chainNum - 1);
							}
				}
			}
			
			//ship
			for (int i = 0; i < ship_controller.currentShips.Count; i++) {
				// Ships go through the same tests as tanks.
				Transform a = ship_controller.currentShips[i];
			
				if(a != to){
					
					bool isGood = true;
			
					for (int ii = 0; ii < level_factory.flashTransform.GetChild(0).childCount; ii++) {
						
						Transform l = level_factory.flashTransform.GetChild(0).GetChild(ii);
						
						if(l.gameObject.activeSelf)
							if(l != cashTransform)
								if(l.GetComponent<flash_bullet>().to == a)
									if(l.GetComponent<flash_bullet>().tower == tower)
										isGood = false;
					}
			
					if(isGood)
						if(Mathf.Abs(a.position.x - to.position.x) < distFind)
							if(Mathf.Abs(a.position.y - to.position.y) < distFind){
								
								float dist2 = (to.position - a.position).sqrMagnitude;
								
								if(dist2 < distFindSq)
									level_factory.createFlash(0, to, a, tower, cashTransform, damage, vFire, distFindSq, chainNum - 1);
							}
				}
			}
		}
	}
}
