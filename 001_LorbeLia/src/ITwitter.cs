/*
 * Sets the calls each platform's Twitter bridge offers: sign-in, the tweet composer, and GET or
 * POST requests with optional success and failure callbacks.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One platform's Twitter bridge, used by TwitterService.
/// </summary>
public interface ITwitter
{
	bool IsConnected { get; }

	bool IsAvailable { get; }

	void Initialize();

	void Login(Action onConnected = null, Action onConnectFail = null);

	void Logout();

	/// <summary>
	/// Failure callbacks get a string; success callbacks get the reply as an object.
	/// </summary>
	void ShowTweetComposer(string message, Action<object> success = null, Action<string> failed = null);

	void PostRequest(string path, Dictionary<string, string> parameters, Action<object> success = null, Action<string> failed = null);

	void GetRequest(string path, Dictionary<string, string> parameters, Action<object> success = null, Action<string> failed = null);
}
