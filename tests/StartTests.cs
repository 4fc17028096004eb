using System;
using System.IO;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class StartTests
{
	// Starts the game as the host does: the game server stand-in, a fresh save, the content loader, the Main screen.
	private static void Boot(string save, LocalGameServer server, float seconds)
	{
		Environment.SetEnvironmentVariable("WWW_HOST_MAP", "game-server.example=" + server.BaseUrl);
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", save);
		PlayerPrefs.Reload();
		Engine.Reset();
		ContentLoader.Install(Path.Combine(AppContext.BaseDirectory, "Resources"));
		Application.LoadLevel("Main");
		for (float t = 0; t < seconds; t += 1f / 30) Engine.Step(1f / 30);
	}

	[Fact]
	public void TheStartInitializesEveryServiceAndEntersTheMenu()
	{
		string save = Path.GetTempFileName();
		using (var server = new LocalGameServer())
		{
			server.Start();
			Boot(save, server, 5);

			var services = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(m => m is IService).ToArray();
			Assert.NotEmpty(services);
			foreach (MonoBehaviour service in services)
				Assert.True((bool)service.GetType().GetProperty("Initialized").GetValue(service), service.name + " is not initialized");
			Assert.True(GameProgress.IsLoaded);
			Assert.True(SceneService.IsAllScenesLoaded);
			Assert.Equal("Menu", MainGUIFSM.Instance.MainFSM.CurrentStateName);

			// A second start finds the progress that the first one saved.
			Engine.ApplicationQuit();
			string saved = PlayerPrefs.GetString("GameProgress");
			Assert.False(string.IsNullOrEmpty(saved));
			Boot(save, server, 1);
			Assert.Equal(saved, Protobufs.ToBase64String(GameProgress.Instance.Data));
		}
		File.Delete(save);
	}
}
