/*
 * Once MultiplayerService exists and game progress is loaded, this waits briefly for Facebook,
 * then has MultiplayerService log in. It logs in again after a failed login or an app resume, at
 * most once every 5 s, and every successful login triggers a refresh of games and challenges.
 */
using System.Collections;
using UnityEngine;

public class ServerStartup : ServiceSingleton<ServerStartup>
{
	private bool refreshLogin;

	protected override void InitializeService()
	{
		StartCoroutine(StartupCoroutine());
		Singleton<MultiplayerService>.Instance.PlayerLoggedInEvent += delegate
		{
			RefreshGamesAndChallenges();
		};
		Singleton<MultiplayerServer>.Instance.LoginFailedEvent += OnLoginFailedEvent;
	}

	private void OnLoginFailedEvent()
	{
		refreshLogin = true;
	}

	private void RefreshGamesAndChallenges()
	{
		Singleton<MultiplayerService>.Instance.RefreshGames();
		Singleton<MultiplayerService>.Instance.RefreshChallenges();
	}

	private IEnumerator WaitForFacebook()
	{
		if (Singleton<FacebookService>.Instance.IsConnected)
		{
			int i = 0;
			// At most 4 waits of 0.5 s, so about 2 s; it stops sooner once Me is set, and it is
			// skipped when Facebook is not connected.
			while (i++ < 4 && Singleton<FacebookService>.Instance.Me == null)
			{
				yield return new WaitForSeconds(0.5f);
			}
		}
	}

	private IEnumerator StartupCoroutine()
	{
		while (!Singleton<MultiplayerService>.HasInstance())
		{
			yield return null;
		}
		while (!Singleton<GameProgress>.HasInstance() || !Singleton<GameProgress>.Instance.Loaded)
		{
			yield return null;
		}
		yield return StartCoroutine(WaitForFacebook());
		// Forces the first login on the loop's first pass.
		refreshLogin = true;
		while (true)
		{
			if (refreshLogin)
			{
				refreshLogin = false;
				Singleton<MultiplayerService>.Instance.LoginPlayer();
				yield return new WaitForSeconds(5f);
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	private void OnApplicationPause(bool paused)
	{
		if (!paused)
		{
			refreshLogin = true;
		}
	}
}
