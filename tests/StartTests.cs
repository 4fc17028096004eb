using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class StartTests : GameOnAFreshSave
{
	private static void Boot(string save, float seconds)
	{
		TestGame.Start(save);
		TestGame.Wait(seconds);
	}

	[Fact]
	public void TheStartInitializesEveryServiceAndEntersTheMenu()
	{
		Boot(save, 5);

		// Every service must expose an Initialized property, read here by name.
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
}
