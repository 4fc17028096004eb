/*
 * Service singleton that uploads stored crash reports whenever the application pauses, then logs
 * once the upload has finished.
 */
using UnityEngine;

public class HockeyAppWindows : ServiceSingleton<HockeyAppWindows> {
	protected const string HOCKEYAPP_BASEURL = "https://rink.hockeyapp.net/api/2/apps/";
	protected const string HOCKEYAPP_CRASHESPATH = "/crashes/upload";
	
	protected const int MAX_CHARS = 199800;
	
	protected const string LOG_FILE_DIR = "/logs/";
	
	public string appID = "your-hockey-app-id";
	public string secret = "your-app-secret";
	
	protected override void InitializeService() {		
	}

	private void SendCrashesIfAvailable() {
		if(LorbeLia.HockeyApp.HockeyApp.IsCrashesAvailable) {
			// DoneSendingCrashes is handed over as the completion callback, so the log line
			// appears only after the upload ends.
			LorbeLia.HockeyApp.HockeyApp.SendCrashes(DoneSendingCrashes);
		}
	}
	
	/// <summary>
	/// Unity calls this on pause, so pending crashes are sent each time the app is backgrounded.
	/// </summary>
	public void OnApplicationPause() {
		SendCrashesIfAvailable();
	}

	private void DoneSendingCrashes() {
		Log.Info("HockeyApp", "Uploaded crashes");
	}

	public void ShowFeedback() {
	}
}
