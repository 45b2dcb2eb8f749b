/*
 * Highlights this tab by clearing the 'on' object of every sibling, itself included, and then
 * showing its own; every sibling needs this component.
 */
using UnityEngine;

public class MagazineChooseButtonController : MonoBehaviour {

	public GameObject on;

	public void OpenSubMagazineLight()
	{
		for (int i = 0; i < this.transform.parent.childCount; i++)
			this.transform.parent.GetChild (i).GetComponent<MagazineChooseButtonController> ().CloseSubMagazineLight ();
		on.SetActive (true);
	}

	public void CloseSubMagazineLight()
	{
		on.SetActive (false);
	}
}
