using UnityEngine;

public class ScrollController : MonoBehaviour {

	// ставит цель в центр экрана по x
	public void SetFocus (Transform target) {
		transform.position = new Vector3(target.position.x, transform.position.y, transform.position.z);
	}
}
