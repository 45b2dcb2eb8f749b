/*
 * Wraps Unity PlayerPrefs with fixed key names and keeps SaveOnlineController informed. Each
 * SetPref writes locally, then passes the key, a type tag ("s", "i" or "f") and the value as text
 * to SaveOnlineController.Change. Each Get...Pref whose key exists passes the same triple to
 * RememberExistInCloud before returning the local value. Overloads with one to three int arguments
 * build composite keys by appending "_" and each argument. The Data key holds
 * SaveOnlineController.allDataString and is read and written without any reporting.
 */
using UnityEngine;

public class PrefManager : MonoBehaviour {
	
	//player prefs
	public static string Difficult = "Difficult";
	
	public static string SoundEffect = "SoundEffect";
	public static string SoundMusic = "SoundMusic";
	
	//global prefs
	public static string UnlockLevel = "UnlockLevel";
	public static string UnlockStage = "UnlockStage";
	
	//level prefs
	public static string TowerNumAfterStage = "TowerNumAfterStage_";
	public static string TowerTypeAfterStage = "TowerTypeAfterStage";
	public static string TowerLevelAfterStage = "TowerLevelAfterStage";
	public static string TowerXAfterStage = "TowerXAfterStage";
	public static string TowerYAfterStage = "TowerYAfterStage";
	public static string TowerAngAfterStage = "TowerAngAfterStage";
	
	//bonus prefs
	public static string BonusDamage = "BonusDamage";
	public static string BonusAS = "BonusAS";
	/// <summary>
	/// These prefixes end in "_", so an argument doubles the separator: PlayerBonus with 2 gives
	/// "Player_IdBonus__2".
	/// </summary>
	public static string TowerBonus = "Tower_IdBonus_";
	public static string PlayerBonus = "Player_IdBonus_";
	public static string PlayerSteps = "Player_IdBonus_Step_";
	
	//money prefs
	public static string MagazineMoney = "Magazine_Money";
	
	//all levels info
	public static string LevelStageScore = "Level_Stage_Score_";
	/// <summary>
	/// Also ends in "_": LevelStageDiff with 3 and 1 becomes "Level_Stage_Diff__3_1", and
	/// LevelStageScore behaves the same way.
	/// </summary>
	public static string LevelStageDiff = "Level_Stage_Diff_";
	public static string LevelStageLifes = "Level_Stage_Lifes_";
	
	public static string NoAD = "NoAD";
	
	public static string CurAdvice = "CurAdvice";
	
	public static string IsUnrealUnlock = "IsUnrealUnlock";
	public static string IsShowUnrealUnlock = "IsShowUnrealUnlock";
	
	public static string IsShowRate = "IsShowRate";
	
	public static string LastDateVisit = "LastDateVisit";
	public static string DaysPlay = "DaysPlay";
	
	public static string RewardBonusDmg = "RewardBonusDmg";
	public static string RewardBonusMoney = "RewardBonusMoney";
	
	public static string NumSessions = "NumSessions";
	public static string TotalMoney = "TotalMoney";

	public static string NumWatchAD = "NumWatchAD";

	public static string Data = "Data";
	
	/// <summary>
	/// Checks only the Data key; neither this nor GetDataPref notifies SaveOnlineController.
	/// </summary>
	public static bool HasDataPref () {
		if(PlayerPrefs.HasKey(Data))
			return true;
		return false;
	}

	public static bool HasPref (string name) {
		if(PlayerPrefs.HasKey(name))
			return true;
		return false;
	}
	
	/// <summary>
	/// Builds the same key string as the matching Get and Set overloads, so HasPref(name, 4) tests
	/// "name_4".
	/// </summary>
	public static bool HasPref (string name, int arg) {
		if(PlayerPrefs.HasKey(name + "_" + arg))
			return true;
		return false;
	}
	
	public static bool HasPref (string name, int arg1 ,int arg2) {
		if(PlayerPrefs.HasKey(name + "_" + arg1 + "_" + arg2))
			return true;
		return false;
	}
	
	public static bool HasPref (string name, int arg1 ,int arg2, int arg3) {
		if(PlayerPrefs.HasKey(name + "_" + arg1 + "_" + arg2 + "_" + arg3))
			return true;
		return false;
	}

	public static string GetDataPref () {
		return PlayerPrefs.GetString(Data);
	}
	
	public static string GetStringPref (string name) {
		// Only existing keys are reported. For a missing key nothing is sent, and PlayerPrefs
		// returns its default, an empty string here.
		if(HasPref(name))
			SaveOnlineController.RememberExistInCloud(name, "s", PlayerPrefs.GetString(name));
		return PlayerPrefs.GetString(name);
	}
	
	public static int GetIntPref (string name) {
		// A missing key returns 0 without notifying SaveOnlineController. Callers cannot tell an
		// absent value from a stored 0 unless they call HasPref first, as DifficultMenu does.
		if(HasPref(name))
			SaveOnlineController.RememberExistInCloud(name, "i", PlayerPrefs.GetInt(name).ToString());
		return PlayerPrefs.GetInt(name);
	}
	
	public static int GetIntPref (string name, int arg) {
		// Example: GetIntPref(UnlockStage, 2) reads and reports the key "UnlockStage_2".
		string newName = name + "_" + arg;
		if(HasPref(newName))
			SaveOnlineController.RememberExistInCloud(newName, "i", PlayerPrefs.GetInt(newName).ToString());
		return PlayerPrefs.GetInt(newName);
	}
	
	public static int GetIntPref (string name, int arg1 ,int arg2) {
		string newName = name + "_" + arg1 + "_" + arg2;
		if(HasPref(newName))
			SaveOnlineController.RememberExistInCloud(newName, "i", PlayerPrefs.GetInt(newName).ToString());
		return PlayerPrefs.GetInt(newName);
	}
	
	public static int GetIntPref (string name, int arg1 ,int arg2, int arg3) {
		string newName = name + "_" + arg1 + "_" + arg2 + "_" + arg3;
		if(HasPref(newName))
			SaveOnlineController.RememberExistInCloud(newName, "i", PlayerPrefs.GetInt(newName).ToString());
		return PlayerPrefs.GetInt(newName);
	}
	
	public static float GetFloatPref (string name) {
		// Float reads follow the same pattern; a missing key yields 0f.
		if(HasPref(name))
			SaveOnlineController.RememberExistInCloud(name, "f", PlayerPrefs.GetFloat(name).ToString());
		return PlayerPrefs.GetFloat(name);
	}
	
	public static float GetFloatPref (string name, int arg) {
		string newName = name + "_" + arg;
		if(HasPref(newName))
			SaveOnlineController.RememberExistInCloud(newName, "f", PlayerPrefs.GetFloat(newName).ToString());
		return PlayerPrefs.GetFloat(newName);
	}
	
	public static float GetFloatPref (string name, int arg1 ,int arg2) {
		string newName = name + "_" + arg1 + "_" + arg2;
		if(HasPref(newName))
			SaveOnlineController.RememberExistInCloud(newName, "f", PlayerPrefs.GetFloat(newName).ToString());
		return PlayerPrefs.GetFloat(newName);
	}
	
	public static float GetFloatPref (string name, int arg1 ,int arg2, int arg3) {
		string newName = name + "_" + arg1 + "_" + arg2 + "_" + arg3;
		if(HasPref(newName))
			SaveOnlineController.RememberExistInCloud(newName, "f", PlayerPrefs.GetFloat(newName).ToString());
		return PlayerPrefs.GetFloat(newName);
	}
	
	public static void SetDataPref () {
		// Copies SaveOnlineController.allDataString into the Data key; unlike SetPref it does not
		// call Change.
		PlayerPrefs.SetString(Data, SaveOnlineController.allDataString);
	}
	
	public static void SetPref (string name, string value) {
		PlayerPrefs.SetString(name, value);
		// The local write comes first, then Change receives the key, the "s" tag and the value.
		SaveOnlineController.Change(name, "s", value);
	}
	
	public static void SetPref (string name, int value) {
		PlayerPrefs.SetInt(name, value);
		SaveOnlineController.Change(name, "i", value.ToString());
	}
	
	public static void SetPref (string name, float value) {
		PlayerPrefs.SetFloat(name, value);
		SaveOnlineController.Change(name, "f", value.ToString());
	}
	
	public static void SetPref (string name, int arg, int value) {
		// Overloads are picked by argument count and value type. SetPref(UnlockStage, 2, 5) lands
		// here and stores int 5 under "UnlockStage_2"; passing 5f picks the float version below.
		string newName = name + "_" + arg;
		PlayerPrefs.SetInt(newName, value);
		SaveOnlineController.Change(newName, "i", value.ToString());
	}
	
	public static void SetPref (string name, int arg, float value) {
		string newName = name + "_" + arg;
		PlayerPrefs.SetFloat(newName, value);
		SaveOnlineController.Change(newName, "f", value.ToString());
	}
	
	public static void SetPref (string name, int arg1, int arg2, int value) {
		// Two indices: SetPref(LevelStageLifes, 1, 4, 3) stores 3 under "Level_Stage_Lifes__1_4".
		string newName = name + "_" + arg1 + "_" + arg2;
		PlayerPrefs.SetInt(newName, value);
		SaveOnlineController.Change(newName, "i", value.ToString());
	}
	
	public static void SetPref (string name, int arg1, int arg2, int arg3, int value) {
		string newName = name + "_" + arg1 + "_" + arg2 + "_" + arg3;
		PlayerPrefs.SetInt(newName, value);
		SaveOnlineController.Change(newName, "i", value.ToString());
	}
	
	public static void SetPref (string name, int arg1, int arg2, float value) {
		string newName = name + "_" + arg1 + "_" + arg2;
		PlayerPrefs.SetFloat(newName, value);
		SaveOnlineController.Change(newName, "f", value.ToString());
	}
	
	public static void SetPref (string name, int arg1, int arg2, int arg3, float value) {
		string newName = name + "_" + arg1 + "_" + arg2 + "_" + arg3;
		PlayerPrefs.SetFloat(newName, value);
		SaveOnlineController.Change(newName, "f", value.ToString());
	}
}
