/*
 * Mirrors the game's prefs as tab-separated name, type and value records, one per name, and moves
 * them to and from the Google Play saved game save_data. Init rebuilds the records from the stored
 * data pref. Change and RememberExistInCloud replace one record, rebuild allDataString and call
 * PrefManager.SetDataPref. WriteData commits the string as UTF-8, and ReadData hands the bytes it
 * reads to Restore. Each callback path ends in Done.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public class SaveOnlineController : MonoBehaviour {

	// все префы: строки "имя\tтип\tзначение", разделённые '\n'
	public static string allDataString = "";

	private const string saveName = "save_data";

	static Dictionary<string, string> records = new Dictionary<string, string>();

	public void Init () {
		// Clearing first drops records from an earlier call; without a data pref both stay empty.
		records.Clear();
		allDataString = "";
		if (PrefManager.HasDataPref()) {
			allDataString = PrefManager.GetDataPref();
			foreach (string[] r in Parse(allDataString))
				records[r[0]] = Record(r[0], r[1], r[2]);
		}
	}

	public static void Change (string name, string type, string value) {
		// The string is rebuilt from the dictionary, so a name appears once with its last value:
		// after "a\ti\t1", Change("a","i","3") leaves the line "a\ti\t3".
		records[name] = Record(name, type, value);
		StringBuilder data = new StringBuilder();
		foreach (string record in records.Values)
			data.Append(record).Append('\n');
		allDataString = data.ToString();
		PrefManager.SetDataPref();
	}

	static string Record (string name, string type, string value) {
		return name + "\t" + type + "\t" + value;
	}

	public static void RememberExistInCloud (string name, string type, string value) {
		string record;
		// Skips Change, and with it the rebuild and SetDataPref, when the same record is already
		// held.
		if (!records.TryGetValue(name, out record) || record != Record(name, type, value))
			Change(name, type, value);
	}

	public static void WriteData (bool fromMenu) {
		Open(fromMenu, game => {
			byte[] data = Encoding.UTF8.GetBytes(allDataString);
			PlayGamesPlatform.Instance.SavedGame.CommitUpdate(game, new SavedGameMetadataUpdate.Builder().Build(), data,
				(status, meta) => Done(fromMenu));
		});
	}

	public static void ReadData (bool fromMenu) {
		Open(fromMenu, game => {
			PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, (status, data) => {
				if (status == SavedGameRequestStatus.Success && data != null)
					Restore(Encoding.UTF8.GetString(data));
				Done(fromMenu);
			});
		});
	}

	static void Open (bool fromMenu, System.Action<ISavedGameMetadata> onOpen) {
		PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(saveName,
			DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, (status, game) => {
				if (status == SavedGameRequestStatus.Success)
					onOpen(game);
				else
					Done(fromMenu);
			});
	}

	// список загруженный отдельно, т.к. SetPref вызывает Change
	static void Restore (string text) {
		foreach (string[] r in Parse(text)) {
			if (r[1] == "i")
				PrefManager.SetPref(r[0], int.Parse(r[2]));
			else if (r[1] == "f")
				PrefManager.SetPref(r[0], float.Parse(r[2]));
			else
				PrefManager.SetPref(r[0], r[2]);
		}
	}

	static List<string[]> Parse (string text) {
		List<string[]> result = new List<string[]>();
		foreach (string line in text.Split('\n')) {
			// A limit of three keeps tabs inside a value whole. Lines with fewer parts, such as
			// the empty piece after the final '\n', are dropped.
			string[] r = line.Split(new char[] { '\t' }, 3);
			if (r.Length == 3)
				result.Add(r);
		}
		return result;
	}

	// закрываем окно ожидания облачного меню
	static void Done (bool fromMenu) {
		if (fromMenu) {
			cloud_menu_controller menu = FindObjectOfType<cloud_menu_controller>();
			if (menu != null)
				menu.CloseWaitStart();
		}
	}
}
