using UnityEngine;

#if UNITY_ANDROID
using GooglePlayGames;
using GooglePlayGames.BasicApi;
#endif

#if UNITY_ANDROID
public class LoadPlugins : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartGPS();
		
		StartAPPAdShow.Init();
	}
	
	private void StartGPS () {
		#if UNITY_ANDROID
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
		// enables saving game progress.
		.RequireGooglePlus()
		.EnableSavedGames()
		.Build();
		PlayGamesPlatform.InitializeInstance(config);
		// Activate the Google Play Games platform
		PlayGamesPlatform.Activate();
	
		Social.localUser.Authenticate((bool success) => {
			if (success) {
				GPSManager.ReportToVisitTable();
			}
			else {
				Debug.LogWarning("Failed to sign in with Google Play Games.");
			}
		});
		#endif
	}
}
#endif
