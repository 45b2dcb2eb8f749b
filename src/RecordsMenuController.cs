/*
 * Shows the stored score of one level and stage as the record text.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecordsMenuController : MonoBehaviour {

	public Text record;

	public void SetValue (int idLevel, int idStage) {
		record.text = PrefManager.GetIntPref(PrefManager.LevelStageScore, idLevel, idStage).ToString();
	}
}
