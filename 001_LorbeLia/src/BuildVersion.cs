/*
 * Builds a version string when the service initializes and logs it. The string holds the Unity
 * version on its own line, then "Release Live ", then the text of the BuildVersion TextAsset
 * loaded from Resources.
 */
using System.Text;
using UnityEngine;

public class BuildVersion : ServiceSingleton<BuildVersion>
{
	public string BuildVersionVerbose { get; private set; }
	public string GameVersion { get; private set; }

	protected override void InitializeService()
	{
		var builder = new StringBuilder();
		builder.AppendLine(Application.unityVersion);
		builder.Append("Release ");
		builder.Append("Live ");
		
		var buildNumber = Resources.Load("BuildVersion", typeof(TextAsset)) as TextAsset;
		// If the asset is missing, GameVersion stays null.
		if(buildNumber)
		{
			GameVersion = buildNumber.text;
			builder.Append(GameVersion);
		}
		
		BuildVersionVerbose = builder.ToString();
		
		Log.Info("Settings", "Build version: " + BuildVersionVerbose, this);
	}
}
