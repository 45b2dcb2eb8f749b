/*
 * A drag icon that follows the pointer while the player places a tower (type 0) or a bomb (type
 * 1). init sizes its range circle from the level data and, for towers, a collision bound from the
 * sprite. Each frame, Update tints the range circle red when placement is invalid and white when
 * it is valid. On release it creates the object through level_factory and charges its price only
 * if the tint is white. For 0.1 s after each enable a release just hides the icon, and trigger
 * contacts with colliders tagged "level" mark the spot as blocked.
 */
using UnityEngine;
using System.Collections;

public class gun_ico_controller : MonoBehaviour {
	private SpriteRenderer radiusRenderer;
	private SpriteRenderer boundRenderer;
	private Transform cashTransform;
	/// <summary>
	/// True while overlapping a "level" collider; setColorTowerCollider then does nothing, so the
	/// red tint set by the trigger stays.
	/// </summary>
	private bool onEnter;
	private string typeName;
	private Color wrongPosColor;
	private float rBoundTower;
	private int subType;
	private int type;
	private Transform gun;
	
	private bool canCreate;
	
	/// <summary>
	/// Found only for towers; its "Show" bool follows whether this icon is enabled.
	/// </summary>
	private Animator levelColor;
	
	void OnEnable(){
		// Reset on each enable so a release in the first 0.1 s cancels instead of placing.
		canCreate = false;
		StartCoroutine (WaitForCanCreate());
		if (levelColor != null) {
			levelColor.SetBool("Show", true);
		}
	}
	
	void OnDisable(){
		if (levelColor != null) {
			levelColor.SetBool("Show", false);
		}
	}
	
	IEnumerator WaitForCanCreate(){
		yield return new WaitForSeconds(0.1f);
		canCreate = true;
	}
	
	public void init(int type, int subType, Sprite sprite){
		this.type = type;
		this.subType = subType;
		cashTransform = transform;
		// The icon is moved under the scene object "gun_ico".
		cashTransform.parent = GameObject.Find("gun_ico").transform;
		Transform boundSector = cashTransform.FindChild ("bound");
		Transform radius = cashTransform.FindChild ("radius");
		gun = cashTransform.FindChild ("tower");
		if (type == 0) {
			this.subType = subType;
			gun.GetComponent<SpriteRenderer>().sprite = sprite;
			radiusRenderer = radius.GetComponent<SpriteRenderer> ();
			boundRenderer = boundSector.GetComponent<SpriteRenderer> ();
			typeName = "tower";
			
			// The collider radius comes from the sprite: if the drawn width exceeds twice the
			// pivot's x offset in world units, it is width minus offset, otherwise the offset.
			// Example: width 1.2 and pivot x 50 px at 100 px per unit give offset 0.5; 1.2 > 1.0,
			// so the radius is 0.7, and 0.805 after the 15% margin.
			if (gun.GetComponent<SpriteRenderer> ().bounds.size.x > (2*gun.GetComponent<SpriteRenderer>().sprite.pivot.x/gun.GetComponent<SpriteRenderer>().sprite.pixelsPerUnit)) {
				GetComponent<CircleCollider2D> ().radius = gun.GetComponent<SpriteRenderer> ().bounds.size.x - 
					gun.GetComponent<SpriteRenderer>().sprite.pivot.x/gun.GetComponent<SpriteRenderer>().sprite.pixelsPerUnit;
			} else {
				GetComponent<CircleCollider2D>().radius = gun.GetComponent<SpriteRenderer>().sprite.pivot.x/gun.GetComponent<SpriteRenderer>().sprite.pixelsPerUnit;
			}
			
			GetComponent<CircleCollider2D>().radius *= 1.15f;
			rBoundTower = GetComponent<CircleCollider2D> ().radius;			
			
			// Scales the range sprite so its width becomes twice the attack radius, measured
			// against its current width: radius 3 and width 1.5 give a scale of 3 / 1.5 * 2 = 4.
			float scale = level_loader.towerParametrs [subType] [0].radius / radiusRenderer.bounds.size.x * 2;
			radiusRenderer.transform.localScale = new Vector3 (scale, scale, 1);
			// The bound sprite is scaled the same way to match the collider's diameter.
			scale = GetComponent<CircleCollider2D>().radius/boundRenderer.bounds.size.x*2;
			boundRenderer.transform.localScale = new Vector3 (scale, scale, 1);
			
			wrongPosColor = new Color (1, 0.1f, 0.1f);
			levelColor = GameObject.Find("level/sObj").GetComponent<Animator>();
			
		} //end if type == 0
		
		if (type == 1) {
			gun.GetComponent<SpriteRenderer>().sprite = sprite;
			radiusRenderer = radius.GetComponent<SpriteRenderer> ();
			// Bombs have no collision bound, so that child is hidden.
			boundSector.gameObject.SetActive(false);
			float scale = level_loader.bombParametrs [subType].radius / radiusRenderer.bounds.size.x * 2;
			radiusRenderer.transform.localScale = new Vector3 (scale, scale, 1);
			typeName = "bomb";
			wrongPosColor = new Color (1, 0.1f, 0.1f);
		} //end if type == 1
		
	}
	
	void Update(){
		// Taking away the difference puts the icon at the pointer's world point, at the camera's
		// depth; it is then moved 10 units along its own z axis.
		cashTransform.position -= (cashTransform.position - Camera.main.ScreenToWorldPoint (Input.mousePosition));
		cashTransform.Translate(0,0,10);
		
		if (canCreate) {
			if (type == 0) {
				// An unaffordable tower is red wherever it is; otherwise the overlap check sets
				// the tint.
				if (level_loader.towerParametrs [subType] [0].price > interface_controller.money) {
					radiusRenderer.color = wrongPosColor;
				} else {
					setColorTowerCollider ();
				} 
				if (Input.GetMouseButtonUp (0)) {
					// On release, the tower bounds shown by the shop button are hidden again.
					for (int i=0; i<level_factory.towers.childCount; i++) { 
						for (int j=0; j<level_factory.towers.GetChild (i).childCount; j++) { 
							for (int n = 0; n < level_factory.towers.GetChild(i).GetChild(j).childCount; n++) {
								if (level_factory.towers.GetChild(i).GetChild(j).GetChild(n).gameObject.activeSelf) {
									level_factory.towers.GetChild (i).GetChild (j).GetChild (n).GetComponent<tower_controller> ().visibleBound (false);
								}
							}
						}
					}
					
					// A white tint is the only placement signal; setMoney also records the price
					// as spending.
					if (radiusRenderer.color == Color.white) {
						level_factory.createTower (subType, 0, Quaternion.Euler (0, 0, 0), cashTransform.position, level_loader.towerParametrs [subType] [0].radius, 
							level_loader.towerParametrs [subType] [0].damage, level_loader.towerParametrs [subType] [0].vFire, level_loader.towerParametrs [subType] [0].vBullet,
							level_loader.towerParametrs[subType][0].price);
						interface_controller.setMoney (interface_controller.money - level_loader.towerParametrs [subType] [0].price);
					}
					
					onEnter = false;
					gameObject.SetActive (false);
					
				} //end if get touch
			} //end if type == 0
			
			if (type == 1) {
				// A bomb is invalid if it costs more than the player has, or if the icon is in the
				// bottom 7% of the viewport.
				if (level_loader.bombParametrs[subType].price > interface_controller.money || Camera.main.WorldToViewportPoint(cashTransform.position).y < 0.07f) {
					radiusRenderer.color = wrongPosColor;
				} else {
					radiusRenderer.color = Color.white;
				} 
				if (Input.GetMouseButtonUp (0)) {
					
					
					if (radiusRenderer.color == Color.white) {
						level_factory.createBomb (subType, cashTransform.position, level_loader.bombParametrs [subType].radius, level_loader.bombParametrs [subType].damage, level_loader.bombParametrs[subType].price);
						interface_controller.setMoney (interface_controller.money - level_loader.bombParametrs [subType].price);
					}
					gameObject.SetActive (false);
					
				} //end if get touch
			} //end if type == 1
			
		} else if (Input.GetMouseButtonUp (0)) {
			onEnter = false;
			if (type == 0) {
				for (int i=0; i<level_factory.towers.childCount; i++) { 
					for (int j=0; j<level_factory.towers.GetChild (i).childCount; j++) { 
						for (int n = 0; n < level_factory.towers.GetChild(i).GetChild(j).childCount; n++) {
							if (level_factory.towers.GetChild(i).GetChild(j).GetChild(n).gameObject.activeSelf) {
								level_factory.towers.GetChild (i).GetChild (j).GetChild (n).GetComponent<tower_controller> ().visibleBound (false);
							}
						}
					}
				}
			} //end if type == 0
			gameObject.SetActive (false);
		}
	}	
	
	/// <summary>
	/// For each active tower, per-axis distance checks reject far towers before the exact circle
	/// test, and an overlap means the distance between centres is at most the sum of both bound
	/// radii. Example: bounds 0.8 and 0.6 give d = 1.4; a tower 1.0 right and 1.0 up passes both
	/// axis checks, but its distance of 1.414 exceeds 1.4, so there is no overlap.
	/// </summary>
	void setColorTowerCollider(){
		if (!onEnter){
			for (int i=0; i<level_factory.towers.childCount; i++) { 
				for (int j=0; j<level_factory.towers.GetChild (i).childCount; j++) { 
					for (int n = 0; n < level_factory.towers.GetChild(i).GetChild(j).childCount; n++) {	
						Transform middleTower = level_factory.towers.GetChild(i).GetChild(j).GetChild(n);
						if (middleTower.gameObject.activeSelf) {
							float d = rBoundTower + middleTower.GetComponent<tower_controller>().getBoundR();
							if (Mathf.Abs (cashTransform.position.x - middleTower.position.x) < d) {
								if (Mathf.Abs (cashTransform.position.y - middleTower.position.y) < d) {
									if (Vector2.Distance (new Vector2 (cashTransform.position.x, cashTransform.position.y),
									                      new Vector2 (middleTower.position.x, middleTower.position.y)) <= d) {
										radiusRenderer.color = wrongPosColor;
										return;
									}
								}
							}
						}
					}
				}	
			}
			// Reached only when no active tower overlaps.
			radiusRenderer.color = Color.white;
		}//exit if is on enter
	}
	
	void OnTriggerEnter2D(Collider2D some){
		if (some.tag == "level") {
			radiusRenderer.color = wrongPosColor;
			onEnter = true;
		}
	}
	
	void OnTriggerExit2D(Collider2D some){
		if (some.tag == "level") {
			// Leaving also tints red, but with onEnter cleared the next frame's overlap check sets
			// the colour again.
			radiusRenderer.color = wrongPosColor;
			onEnter = false;
		}
	}
}
