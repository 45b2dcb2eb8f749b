/*
 * Lays out dotted path markers for one road type (0 ground, 1 air, 2 ship) under a new object in
 * "level/roads". road is indexed by route, then segment, then point. For each segment a walker
 * starts at the first point and steps toward each point in turn by a fixed distance, turning a
 * limited angle per step and creating a trail prefab at each step, with at most 150 markers per
 * target point.
 */
using UnityEngine;
using System.Collections.Generic;

public class trail_make : MonoBehaviour {
	public float distToNextSegment;
	private Vector3 curPosition;
	private float distTrail;
	public float distGroundTrail;
	public float distAirTrail;
	public float distWaterTrail;
	
	public void makeTrails(List<List<List<Vector3>>> road, int type){
		GameObject tmp = new GameObject ();
		tmp.transform.SetParent (GameObject.Find ("level/roads").transform);
		if (type == 0) {
			tmp.name = "ground road";
		}
		if (type == 1) {
			tmp.name = "air road";
		}
		
		if (type == 2) {
			tmp.name = "ship road";
		}
		
		for (int i = 0; i < road.Count; i++) {
			GameObject trails = new GameObject ();
			trails.transform.SetParent (tmp.transform);
			trails.name = "road_" + i;
			for (int j = 0; j < road[i].Count; j++){
				// The starting heading points from the first point to the second, so each segment
				// needs at least two points.
				float angle = Mathf.Atan2 (road [i][j][1].y - road [i][j][0].y, 
				                           road [i][j][1].x - road [i][j][0].x) * Mathf.Rad2Deg;
				
				curPosition = new Vector3(road [i][j][0].x, road [i][j][0].y);
				int counter = 0;
				for (int k = 0; k < road[i][j].Count; k++) {
					int cont = 0;
					// The walker advances until it is within distToNextSegment of the target, and
					// cont ends the loop after 150 steps even if it never closes in.
					while ((curPosition - road [i][j][k]).sqrMagnitude > distToNextSegment*distToNextSegment && cont < 150) {
					
							cont ++;
							GameObject trail = null;
							float rotateSpeed = 0;
							if (type == 0) {
								distTrail = distGroundTrail;
								trail = (GameObject) Instantiate (Resources.Load ("prefabs/interface/trail_0"));
								// The largest turn per step is the step length times the vehicle's
								// rotate speed, so the markers bend the way that vehicle turns.
								rotateSpeed = distTrail * tank_controller.tankRotateSpeed;
								// curPosition is rebuilt from a Vector2 after each step, which
								// sets z back to 0, so every marker sits at z -5 for ground, -6
								// for air and 1.8 for ships.
								curPosition -= new Vector3(0,0,5f);
							}
							
							if (type == 1) {
								distTrail = distAirTrail;
								trail = (GameObject) Instantiate (Resources.Load ("prefabs/interface/trail_1"));
								rotateSpeed = distTrail * plane_controller.planeRotateSpeed;
								curPosition -= new Vector3(0,0,6);
							}
							
							if (type == 2) {
								distTrail = distWaterTrail;
								trail = (GameObject) Instantiate (Resources.Load ("prefabs/interface/trail_2"));
								rotateSpeed = distTrail * ship_controller.shipRotateSpeed;
								curPosition -= new Vector3(0,0,-1.8f);
							}
							
							trail.transform.SetParent (trails.transform);
							
							trail.transform.position = curPosition;
							// Each marker uses the heading from before this step; the new heading
							// is then turned toward the target by at most rotateSpeed degrees.
							trail.transform.rotation = Quaternion.Euler (0, 0, angle);
							
							angle = Mathf.Atan2 (road [i][j][k].y - curPosition.y, road [i][j][k].x - curPosition.x) * Mathf.Rad2Deg;
							angle = Quaternion.RotateTowards (trail.transform.rotation, Quaternion.Euler (0, 0, angle), rotateSpeed).eulerAngles.z;
							
							curPosition = new Vector2 (curPosition.x + distTrail * Mathf.Cos (angle * Mathf.Deg2Rad),
							                           curPosition.y + distTrail * Mathf.Sin (angle * Mathf.Deg2Rad));
							counter ++;
					}
				}
			}
			
			
		}//Fro i = 0...
	}
}
