/*
 * Shows Android alert dialogs through EtceteraAndroid and routes the text of the pressed button to
 * the callback of the most recent alert. Start fills the localized button labels and subscribes to
 * the button event, so it has to run before any alert is shown. Alerts with more than two buttons
 * go to SystemPopup.
 */
using System;
using UnityEngine;


public class SystemDialogService : Singleton<SystemDialogService> {
	
	public static Action<string> CurrentCallback = null;
	public static string Ok;
	public static string Cancel;
	public static string Reset;
		
	public void Start(){
		// The label arrays are filled here from localized strings; CancelOk keeps Cancel first and
		// Ok second.
		Ok = "OK".Get();
		Cancel = "Cancel".Get();
		Dismiss[0] = "Dismiss".Get();
		Reset = "Reset".Get();
		CancelOk[0] = Cancel;
		CancelOk[1] = Ok;
		EtceteraAndroidManager.alertButtonClickedEvent += ButtonClicked;
	}

	void ButtonClicked(string button){
		if (CurrentCallback!=null)
			CurrentCallback(button);
	}
	
	public static string[] CancelOk = new string[2];

	public static string[] Dismiss = new string[1];
	
	public void ShowAlertDismiss(string title, string message, Action<string> callback){
		ShowAlert(title, message, callback, Dismiss);
	}
	
	public void ShowAlertOkCancel(string title, string message, Action<string> callback){
		ShowAlert(title, message, callback, CancelOk);
	}
	
	public void ShowAlert(string title, string message, Action<string> callback, string[] buttons){
		// There will be only one assignment of the global event at a time
		if (callback==null)
			callback = CloseWhenPressed;
		
		// CurrentCallback is static and replaced by each call, so only the newest alert's callback
		// receives presses.
		CurrentCallback = callback;
		// A null buttons array shows nothing, but the callback is still stored.
		if (buttons != null) {
			if (buttons.Length == 1) {
				EtceteraAndroid.showAlert(title, message, buttons[0]);
			} else if (buttons.Length == 2) {
				EtceteraAndroid.showAlert(title, message, buttons[0], buttons[1]);
			} else {
				Singleton<SystemPopup>.Instance.Show(title, message, callback, buttons);
			}
		}
	}
	
	public void Close(){
		if (Singleton<SystemPopup>.HasInstance()) 
			Singleton<SystemPopup>.Instance.Close();
	}
	
	void CloseWhenPressed(string obj){
		Close ();
	}
}
