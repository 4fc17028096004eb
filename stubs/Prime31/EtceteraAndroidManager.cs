// Stand-in for the Prime31 Etcetera Android plugin's event manager.
using System;

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;

	/// <summary>Test hook: the user presses a button of the alert on screen.</summary>
	public static void PressAlertButtonForTest(string button)
	{
		if (EtceteraAndroid.CurrentAlert == null || Array.IndexOf(EtceteraAndroid.CurrentAlert.Buttons, button) < 0)
			throw new InvalidOperationException("No alert with the button " + button + " is shown.");
		EtceteraAndroid.CloseAlert();
		if (alertButtonClickedEvent != null) alertButtonClickedEvent(button);
	}
}
