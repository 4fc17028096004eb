using System;
using UnityEngine;

/// <summary>
/// Opens the device's mail client with a message to send, e.g. an invite.
/// </summary>
public class MailService : Singleton<MailService>
{
	public bool IsAvailable
	{
		get { return true; }
	}

	public static string DefaultMailTitleLoc
	{
		get { return "Social.MailTitle".Get(); }
	}

	public static string DefaultMailBodyLoc
	{
		get { return "Social.MailMessage".Get(); }
	}

	public void ShowComposer(string title, string body)
	{
		Analytics.LogEvent("ComposeMail");
		Application.OpenURL("mailto:?subject=" + Uri.EscapeDataString(title) + "&body=" + Uri.EscapeDataString(body));
	}
}
