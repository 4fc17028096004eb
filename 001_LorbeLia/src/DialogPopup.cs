using System;
using UnityEngine;

/// <summary>
/// The dialog popup: a title, a message and an OK button, with a cancel button when a cancel text
/// is given. Each button runs the action it was opened with.
/// </summary>
public class DialogPopup : Singleton<DialogPopup>
{
	[SerializeField] private FSMStateName onState;
	[SerializeField] private FSMStateName offState;
	[SerializeField] private UILabel titleLabel;
	[SerializeField] private UILabel messageLabel;
	[SerializeField] private UILabel okLabel;
	[SerializeField] private UILabel cancelLabel;
	[SerializeField] private GameObject cancelButton;

	private Action okAction;
	private Action cancelAction;
	private int closedFrame = -1;

	public void Open(string title, string message, string okText, Action ok, string cancelText, Action cancel)
	{
		titleLabel.text = title;
		messageLabel.text = message;
		okLabel.text = okText;
		okAction = ok;
		cancelAction = cancel;
		NGUITools.SetActive(cancelButton, cancelText != null);
		if (cancelText != null)
		{
			cancelLabel.text = cancelText;
		}
		onState.Go();
	}

	public void OnOk()
	{
		Run(okAction);
	}

	public void OnCancel()
	{
		Run(cancelAction);
	}

	/// <summary>
	/// A button without an action closes the popup.
	/// </summary>
	private void Run(Action action)
	{
		if (action != null)
		{
			action();
		}
		else
		{
			Close();
		}
	}

	public void Close()
	{
		okAction = null;
		cancelAction = null;
		offState.Go();
	}

	private void OnDisable()
	{
		closedFrame = Time.frameCount;
	}

	public static void CloseDialog()
	{
		if (HasInstance())
		{
			Instance.Close();
		}
	}

	/// <summary>
	/// Closes the popup when its state machine is in its on state and tells whether it was; a popup that the
	/// back button closed in this frame counts as closed here, so the same press does nothing more.
	/// </summary>
	public static bool TryClose()
	{
		if (!HasInstance())
		{
			return false;
		}
		if (Singleton<MainGUIFSM>.Instance.FindFSM(Instance.onState.FSM).CurrentStateName != Instance.onState.State)
		{
			return Instance.closedFrame == Time.frameCount;
		}
		Instance.Close();
		return true;
	}
}
