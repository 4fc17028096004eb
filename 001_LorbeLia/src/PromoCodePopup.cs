/*
 * Popup where the player types a promo code. The OK button sends the code to PromoCodeService, and
 * the popup then follows the service's events. It disables its buttons while a request runs, shows
 * an error text on failure and closes on success.
 */
using UnityEngine;

public class PromoCodePopup : PopupSingleton<PromoCodePopup>
{
	#region Membres

	[SerializeField] private UIInput  input;
	[SerializeField] private UIButton closeButton;
	[SerializeField] private UIButton okButton;
	[SerializeField] private UILocalize label;

	#endregion

	#region Propriétés

	public UIInput Input
	{
		get { return input; }
	}

	public UIButton CloseButton
	{
		get { return closeButton; }
		set { closeButton = value; }
	}

	private UIButton OkButton
	{
		get { return okButton; }
		set { okButton = value; }
	}

	#endregion

	#region Initialisation

	protected override void Initialize()
	{
		// Unsubscribing first keeps one handler per event if Initialize runs again.
		Singleton<PromoCodeService>.Instance.IsBusyChanged -= InstanceOnIsBusyChanged;
		Singleton<PromoCodeService>.Instance.IsBusyChanged += InstanceOnIsBusyChanged;

		Singleton<PromoCodeService>.Instance.Error         -= ErrorOccured;
		Singleton<PromoCodeService>.Instance.Error         += ErrorOccured;

		Singleton<PromoCodeService>.Instance.Success       -= Success;
		Singleton<PromoCodeService>.Instance.Success       += Success;
	}

	public void OnEnable()
	{
		label.key = "PromoCode.Description";
		// SendMessage makes the localize component refresh its text for the new key.
		label.SendMessage("OnLocalize");
	}

	private void Success(TrollsModel.PromoCodeResponse obj)
	{
		label.key = "PromoCode.Description";
		label.SendMessage("OnLocalize");

		Close();
	}

	private void ErrorOccured(string error)
	{
		// The text only says that an error happened; the error string itself is not shown.
		label.key = "PromoCode.Error";
		label.SendMessage("OnLocalize");
	}

	private void InstanceOnIsBusyChanged(bool isBusy)
	{
		// Both buttons stay disabled until the service clears its busy flag.
		CloseButton.isEnabled = !isBusy;
		OkButton.isEnabled    = !isBusy;
	}

	#endregion

	#region Event Handlers

	public void OnOkButton()
	{
		Singleton<PromoCodeService>.Instance.UnlockPromoCode(Input.value);
	}

	#endregion
}
