using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class StartTests : IDisposable
{
	// The started game's services leave their handlers on the game's static events: they go with its objects.
	public void Dispose()
	{
		Engine.Reset();
		foreach (Type type in typeof(GameProgress).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.IsInitOnly && !field.IsLiteral)
					field.SetValue(null, null);
	}

	// Starts the game as the host does: the game server stand-in, the save, the content loader, the Main screen.
	private static void Boot(string save, float seconds)
	{
		TestGame.SendServerHostToTheLocalServer();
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
		File.Delete(save);
		try
		{
			Boot(save, 5);

			var services = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(m => m is IService).ToArray();
			Assert.NotEmpty(services);
			foreach (MonoBehaviour service in services)
				Assert.True((bool)service.GetType().GetProperty("Initialized").GetValue(service), service.name + " is not initialized");
			Assert.True(GameProgress.IsLoaded);
			Assert.Single(GameProgress.Instance.Data.Accounts);
			Assert.True(SceneService.IsAllScenesLoaded);
			Assert.Equal("Menu", MainGUIFSM.Instance.MainFSM.CurrentStateName);

			// A second start finds the progress that the first one saved.
			Engine.ApplicationQuit();
			string saved = PlayerPrefs.GetString("GameProgress");
			Assert.False(string.IsNullOrEmpty(saved));
			Boot(save, 1);
			Assert.Equal(saved, Protobufs.ToBase64String(GameProgress.Instance.Data));
		}
		finally { File.Delete(save); }
	}
}
