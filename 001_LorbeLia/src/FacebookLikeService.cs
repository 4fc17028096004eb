/*
 * Asks the player, in a yes or no dialog, to like the game's Facebook page. Yes records that the
 * player was asked, logs an event and opens the page in a browser. Both answers close the dialog
 * and fire the offer closed event. The like request is available only once the shop is unlocked.
 */
using UnityEngine;

public class FacebookLikeService : Singleton<FacebookLikeService>
{
	public void DebugReset()
	{
		Singleton<GameProgress>.Instance.AskedForFacebookLike = false;
	}
	
	public void AskForFacebookLike()
	{
		Analytics.LogEvent("AskForFacebookLike");
		Singleton<PopupService>.Instance.ShowDialogPopup("Facebook.AskForLike.Title", "Facebook.AskForLike.Message", "Yes", OpenFacebookAppPageInBrowser, "No", CloseDialogAndDone);
	}
	
	static private void CloseDialogAndDone()
	{
		DialogPopup.CloseDialog();
		OfferService.FireOfferClosed();
	}

	static private void OpenFacebookAppPageInBrowser()
	{
		Singleton<GameProgress>.Instance.AskedForFacebookLike = true;
		FlurryService.LogEvent("FacebookLike");
		Application.OpenURL("http://www.facebook.com/000000000000000");
		CloseDialogAndDone();
	}

	public bool IsLikeAvailable()
	{
		return Singleton<GameProgress>.Instance.ShopUnlocked;
	}
}
