using System;
using System.IO;
using System.Linq;
using TrollsModel;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ScreenTests
{
	// Starts the game on a fresh save as the host does and runs it until the menu is up.
	private static void StartGame()
	{
		TestGame.SendServerHostToTheLocalServer();
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.GetTempFileName());
		PlayerPrefs.Reload();
		Engine.Reset();
		ContentLoader.Install(Path.Combine(AppContext.BaseDirectory, "Resources"));
		Application.LoadLevel("Main");
		TestGame.RunUntil(() => SceneService.IsAllScenesLoaded && GameProgress.IsLoaded && LocalSettings.Instance.Loaded);
	}

	[Fact]
	public void TheMenuOpensTheSettingsWhereTheMusicIsSwitchedOffAndSaved()
	{
		StartGame();
		UICamera.Click(GameObject.Find("UI Root/Camera/MainMenu/MainMenuPanel/Settings"));
		TestGame.RunUntil(() => MainGUIFSM.Instance.SettingsFSM.CurrentStateName == "On" && SettingsPanel.HasInstance());
		Assert.True(SettingsPanel.Instance.gameObject.activeInHierarchy);

		UISlider music = SettingsPanel.Instance.Grid.Items.Select(item => item.GetComponent<UISlider>())
			.Single(slider => slider != null && slider.GetComponentInChildren<UILocalize>().key == "Settings.Music");
		music.value = 0;
		Engine.Step(1f / 30);

		Assert.Equal(0, LocalSettings.Instance.MusicVolume);
		var saved = Protobufs.StringToData<LocalSettingsData>(PlayerPrefs.GetString("LocalSettings"));
		Assert.Equal(0, saved.MusicVolume);
	}
}
