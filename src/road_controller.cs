/*
 * Drives enemy waves along checkpoint paths. Start reads ground, air and optional ship checkpoints
 * into nested point lists, draws their trails and shows the first wave's paths. While isCreate is
 * set, Update calls creator each frame. creator walks level_loader.enemyLines, gives each newly
 * reached line start-delay and spawn-interval timers, spawns through level_factory and removes
 * lines as they finish. A new wave starts when currentWaveEnemiesCount is zero after a group's
 * last line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class road_controller : MonoBehaviour
{

	/// <summary>
	/// Indexed [cluster][path][point], following the child order of the checkpoint objects.
	/// </summary>
	public List<List<List<Vector3>>> road = new List<List<List<Vector3>>>();
	public List<List<List<Vector3>>> airRoad = new List<List<List<Vector3>>>();
	public List<List<List<Vector3>>> shipRoad = new List<List<List<Vector3>>>();

	/// <summary>
	/// Each registered line adds its num here, and a new wave resets the count to that wave's first
	/// line.
	/// </summary>
	public static int currentWaveEnemiesCount;

	void Start(){
		level = GameObject.Find("level").transform.GetChild(1).GetComponent<SpriteRenderer>();
		loadRoads();
		roads.makeTrails (road, 0);
		roads.makeTrails (airRoad, 1);
		roads.makeTrails (shipRoad, 2);
		timeStart0 = new List<float>();
		timeStart = new List<float>();
		deltaTime0 = new List<float>();
		deltaTime = new List<float>();
		currentLineCreateEnemiesCount = new List<int>();
		currentWaveEnemiesCount = 0;
		interface_controller.setWave (1);
		closeActualRoads ();
		StartCoroutine (showActualRoads (false));
	}

	public void StartLine(){
		// Stopping by name works only because showActualRoads starts TimerStartWave with its
		// string name.
		StopCoroutine ("TimerStartWave");
		timerStartWave.GetComponent<Animator> ().SetBool ("Close", true);
		closeActualRoads ();
		// The first press starts spawning; a later press cuts the wait before the next group.
		if (!isCreate) {
			isCreate = true;
		} else {
			float oldTimeStart = timeStart0[0];
			for(int i = 0; i < timeStart0.Count; ++i){
				timeStart0[i] -= oldTimeStart - timeStart[i];
			}
		}
	}

	IEnumerator TimerStartWave(){
		timerStartWave.GetComponent<Animator> ().SetBool ("Close", false);
		// Zero until the first wave change, so before wave 1 the panel only opens and spawning
		// waits for StartLine.
		int time = timeWaitNextWave;
		if (time != 0) {
			timerStartWave.transform.GetChild (0).gameObject.SetActive (true);
			timerStartWave.transform.GetChild (1).gameObject.SetActive (true);
			timerStartWave.transform.GetChild (2).gameObject.SetActive (false);
			// Spawning runs during the countdown, which only displays the start delay that creator
			// also times by itself.
			isCreate = true;
			while (time > 0) {
				timerStartWave.transform.GetChild (1).GetComponent<Text> ().text = time.ToString ();
				time--;
				yield return new WaitForSeconds (1);
			}
			timerStartWave.GetComponent<Animator> ().SetBool ("Close", true);
			closeActualRoads ();
		}
	}

	[HideInInspector] SpriteRenderer level;

	/// <summary>
	/// Per registered line, timeStart counts up to the delay in timeStart0 and deltaTime counts up
	/// to the interval in deltaTime0; these lists stay parallel to the front of enemyLines.
	/// </summary>
	[HideInInspector] List<int> currentLineCreateEnemiesCount;
	[HideInInspector] List<float> timeStart0;
	[HideInInspector] List<float> deltaTime0;
	[HideInInspector] List<float> timeStart;
	[HideInInspector] List<float> deltaTime;

	public trail_make roads;
	public GameObject roadTrails;
	public GameObject timerStartWave;
	int timeWaitNextWave;
	public bool isCreate;

	void creator(){
		for (int i = 0; i < level_loader.enemyLines.Count; ++i) {
			if (!level_loader.enemyLines[i].waitPrevious || i == 0) {
				// A line gets timers the first time the loop reaches it, since the lists only grow
				// at their end.
				if (i == timeStart.Count) {
					timeStart.Add (0);
					timeStart0.Add (level_loader.enemyLines [i].timeStart);
					deltaTime.Add (level_loader.enemyLines [i].timeDelta);
					// deltaTime starts full, so the first enemy appears right after the delay;
					// e.g. delay 2, interval 1.5 and num 3 spawn at roughly 2, 3.5 and 5 seconds.
					deltaTime0.Add (level_loader.enemyLines [i].timeDelta);
					currentLineCreateEnemiesCount.Add (0);
					currentWaveEnemiesCount += level_loader.enemyLines [i].num;
				}

				if (timeStart [i] < timeStart0 [i]) { 
					timeStart [i] += Time.deltaTime; 
				}
				else { 
					if (currentLineCreateEnemiesCount[i] < level_loader.enemyLines[i].num) { 
						if (deltaTime [i] < deltaTime0 [i]) { 
							deltaTime [i] += Time.deltaTime; 
						}
						else {
							deltaTime [i] = 0;
							Transform enemy = level_factory.createEnemy (level_loader.enemyLines [i].type, level_loader.enemyLines [i].subType,
								                  level_loader.enemyLines [i].lives, level_loader.enemyLines [i].speed, level_loader.enemyLines [i].price,
								                  level_loader.enemyLines [i].road);
							// On a null result, a new enemy of that type is created and the spawn
							// is retried once.
							if (enemy == null) {
								level_factory.createNewEnemy (level_loader.enemyLines [i].type, level_loader.enemyLines [i].subType);
								level_factory.createEnemy (level_loader.enemyLines [i].type, level_loader.enemyLines [i].subType,
									level_loader.enemyLines [i].lives, level_loader.enemyLines [i].speed, level_loader.enemyLines [i].price,
									level_loader.enemyLines [i].road);
							}
							currentLineCreateEnemiesCount[i]++;
						}
					} else {
						// A finished line followed by a waitPrevious line is dropped from every
						// list, and stepping i back revisits that index; at index 0 the next group
						// registers at once, within the same wave.
						if (!level_loader.enemyLines [i].last && level_loader.enemyLines [i + 1].waitPrevious) {
							level_loader.enemyLines.RemoveAt (i);
							currentLineCreateEnemiesCount.RemoveAt (i);
							timeStart.RemoveAt (i);
							timeStart0.RemoveAt (i);
							deltaTime.RemoveAt (i);
							deltaTime0.RemoveAt (i);
							i--;
						} else {
							if (currentWaveEnemiesCount < 0) {
								Debug.Log ("GGGGG");
							}
							if (currentWaveEnemiesCount == 0) {
								// The next line takes over slot i with fresh timers, its start
								// delay becomes the countdown, and the wave count restarts at its
								// num.
								if (level_loader.enemyLines.Count > i + 1 && level_loader.enemyLines [i + 1].waitPrevious) {
									interface_controller.setWave (interface_controller.wave + 1);
									level_loader.enemyLines.RemoveAt (i);
									currentLineCreateEnemiesCount [i] = 0;
									timeStart [i] = 0;
									timeStart0 [i] = level_loader.enemyLines [i].timeStart;
									deltaTime [i] = level_loader.enemyLines [i].timeDelta;
									deltaTime0 [i] = level_loader.enemyLines [i].timeDelta;
									timeWaitNextWave = (int)timeStart0 [i];
									StartCoroutine (showActualRoads (true));
									currentWaveEnemiesCount = 0;
									currentWaveEnemiesCount += level_loader.enemyLines [i].num;
								} else if (level_loader.enemyLines.Count <= i + 1 && !GameObject.Find("Interface Camera/Canvas").transform.Find("Lose_menu").gameObject.activeSelf
												&& !GameObject.Find("Interface Camera/Canvas").transform.Find("Win_menu").gameObject.activeSelf) {
									// No lines follow and neither menu is open, so the level is
									// won.
									GameObject.Find("Interface Camera/Canvas").transform.Find("Win_menu").GetComponent<WinGameMenu>().Win();
								}
							}
						}
					}
				}
			} else 
				break;
		}
	}

	IEnumerator showActualRoads(bool wait){
		StartCoroutine ("TimerStartWave");
		// A new wave waits 0.2 seconds before showing its paths, while level start waits one
		// frame.
		if (wait) {
			yield return new WaitForSeconds (0.2f);
		} else {
			yield return new WaitForEndOfFrame ();
		}
		// Shows the trail for each line's road in the group matching its type, stopping after the
		// first line flagged last, so only the upcoming group's paths appear.
		for (int i = 0; i < level_loader.enemyLines.Count; ++i) {
			if (level_loader.enemyLines [i].type == 0) {
				if (!level_loader.enemyLines [i].last) {
					roadTrails.transform.GetChild (0).GetChild (level_loader.enemyLines [i].road).gameObject.SetActive (true);
				} else {
					roadTrails.transform.GetChild (0).GetChild (level_loader.enemyLines [i].road).gameObject.SetActive (true);
					break;
				}
			}
			if (level_loader.enemyLines [i].type == 1) {
				if (!level_loader.enemyLines [i].last) {
					roadTrails.transform.GetChild (1).GetChild (level_loader.enemyLines [i].road).gameObject.SetActive (true);
				} else {
					roadTrails.transform.GetChild (1).GetChild (level_loader.enemyLines [i].road).gameObject.SetActive (true);
					break;
				}
			}
			if (level_loader.enemyLines [i].type == 2) {
				if (!level_loader.enemyLines [i].last) {
					roadTrails.transform.GetChild (2).GetChild (level_loader.enemyLines [i].road).gameObject.SetActive (true);
				} else {
					roadTrails.transform.GetChild (2).GetChild (level_loader.enemyLines [i].road).gameObject.SetActive (true);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Hides every path trail in the three groups; roadTrails needs at least three children.
	/// </summary>
	private void closeActualRoads(){
		for (int i = 0; i < roadTrails.transform.GetChild(0).childCount; ++i) {
			roadTrails.transform.GetChild (0).GetChild (i).gameObject.SetActive (false);
		}
		for (int i = 0; i < roadTrails.transform.GetChild(1).childCount; ++i) {
			roadTrails.transform.GetChild (1).GetChild (i).gameObject.SetActive (false);
		}
		for (int i = 0; i < roadTrails.transform.GetChild(2).childCount; ++i) {
			roadTrails.transform.GetChild (2).GetChild (i).gameObject.SetActive (false);
		}
	}

	void loadRoads(){
		// Ground and air checkpoint roots must exist, while the ship root is optional and leaves
		// shipRoad empty. Each marker's world position is stored and the marker is then hidden.
		Transform ground = transform.FindChild ("checkpoints");
		for (int i = 0; i < ground.childCount; ++i) {
			road.Add (new List<List<Vector3>> ());
			Transform clusterGround = ground.GetChild (i);
			for (int j = 0; j < clusterGround.childCount; ++j) {
				road [i].Add (new List<Vector3> ());
				for (int k = 0; k < clusterGround.GetChild (j).childCount; ++k) {
					road [i] [j].Add (clusterGround.GetChild (j).GetChild (k).position);
					clusterGround.GetChild (j).GetChild (k).gameObject.SetActive (false);
				}
			}
		}

		Transform air = transform.FindChild ("aircheckpoints");
		for (int i = 0; i < air.childCount; ++i) {
			airRoad.Add (new List<List<Vector3>> ());
			Transform clusterAir = air.GetChild (i);
			for (int j = 0; j < clusterAir.childCount; ++j) {
				airRoad [i].Add (new List<Vector3> ());
				for (int k = 0; k < clusterAir.GetChild (j).childCount; ++k) {
					airRoad [i] [j].Add (clusterAir.GetChild (j).GetChild (k).position);
					clusterAir.GetChild (j).GetChild (k).gameObject.SetActive (false);
				}
			}
		}

		Transform ship = transform.FindChild ("shipcheckpoints");
		if (ship != null) {
			for (int i = 0; i < ship.childCount; ++i) {
				shipRoad.Add (new List<List<Vector3>> ());
				Transform clusterShip = ship.GetChild (i);
				for (int j = 0; j < clusterShip.childCount; ++j) {
					shipRoad [i].Add (new List<Vector3> ());
					for (int k = 0; k < clusterShip.GetChild (j).childCount; ++k) {
						shipRoad [i] [j].Add (clusterShip.GetChild (j).GetChild (k).position);
						clusterShip.GetChild (j).GetChild (k).gameObject.SetActive (false);
					}
				}
			}
		}
	}

	void Update () {
		if (isCreate) {
			creator ();
		}
	}
}
