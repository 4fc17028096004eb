/*
 * Starts the game from the first screen with OBB_PATH pointing at a new temporary folder: the
 * first start shows the download screen, fetches main.obb into the folder and then loads Main, and
 * a second start on the same folder is in Main after one frame. The variable and the folder are
 * removed in finally.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class LaunchTests : GameOnAFreshSave
{
	[Fact]
	public void TheFirstScreenFetchesTheExpansionFileThenLoadsMainAndTheNextStartFindsIt()
	{
		string expansionFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Environment.SetEnvironmentVariable("OBB_PATH", expansionFolder);
		try
		{
			TestGame.Start(save, fromTheFirstScreen: true);
			Assert.Equal("DownloadObb", Application.loadedLevelName);
			TestGame.RunUntil(() => Application.loadedLevelName == "Main");
			Assert.True(File.Exists(Path.Combine(expansionFolder, "main.obb")));

			TestGame.Stop();
			TestGame.Start(save, fromTheFirstScreen: true);
			Engine.Step(1f / 30);
			Assert.Equal("Main", Application.loadedLevelName);
		}
		finally
		{
			Environment.SetEnvironmentVariable("OBB_PATH", null);
			Directory.Delete(expansionFolder, true);
		}
	}
}
