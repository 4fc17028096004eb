/*
 * Makes sure the Android expansion file is present before loading scene 1. If the expansion or
 * main OBB path is missing, it starts the Google Play download and polls every 0.1 s until the
 * main path appears. It then opens the file through WWW and loads the scene. Off Android nothing
 * happens.
 */
using UnityEngine;
using System.Collections;

public class DownloadObb : MonoBehaviour {

		public static string expPath;
		/// <summary>
		/// Lets only the first loadLevel run open the file.
		/// </summary>
		bool downloadStarted;

		public void Awake() {
				Application.runInBackground = true;
				StartCoroutine ("InitializeGame");
		}

		public void InitializeGame() {
			if (!GooglePlayDownloader.RunningOnAndroid ()) return;
			expPath = GooglePlayDownloader.GetExpansionFilePath ();
			string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
				if (expPath == null || mainPath == null) {
						StartCoroutine (StartDownloadObb ());
				} else {
						Application.LoadLevel ( 1 );
				}
		}
	
		public IEnumerator StartDownloadObb() {
				GooglePlayDownloader.FetchOBB ();
				yield return new WaitForEndOfFrame ();
				StartCoroutine(loadLevel ());
		}

		protected IEnumerator loadLevel() {
				string mainPath;
				do{
						yield return new WaitForSeconds(0.1f);
						mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
				} while (mainPath == null);
			if (!downloadStarted) {
				downloadStarted = true;
				string uri = "file://" + mainPath;
				// A load error stops here and the app stays on this scene.
				WWW www = WWW.LoadFromCacheOrDownload(uri, 0);
				yield return www;
				if (www.error != null) {
					yield break;
				}
				Application.LoadLevel(1);
			}
		}
}
