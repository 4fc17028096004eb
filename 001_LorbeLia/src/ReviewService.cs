/*
 * Prompts for a store review and caps prompts at three per counter reset. A client version change
 * resets both this counter and the saved view count of the review offer, then marks progress dirty
 * so the change is stored.
 */
using TrollsModel;
using UnityEngine;

public class ReviewService : ServiceSingleton<ReviewService>
{
	private float timesReviewWasAsked;
	protected override void InitializeService()
	{
		// Removing the handler first keeps a repeated initialization from subscribing twice.
		ClientVersion.VersionChanged -= VersionChanged;
		ClientVersion.VersionChanged += VersionChanged;
	}

	private void VersionChanged(string s)
	{
		timesReviewWasAsked = 0;
		OfferData offerData = GameProgress.Instance.FindOffer(OfferRegistry.AskForReviewOffer);
		if(offerData != null)
		{
			offerData.ViewCount = 0;
			GameProgress.Instance.SetDirty();
		}
	}

	/// <summary>
	/// Clears only the in-memory counter and leaves the offer's view count untouched.
	/// </summary>
	public void DebugReset()
	{
		Debug.Log ("DebugReset review service");
		timesReviewWasAsked = 0;
	}

	public void AskForReview()
	{
		Analytics.LogEvent("AskForReview");
		string reviewTitle = "Review.Title".Get();
		string reviewText = "Review.Message".Get();

		EtceteraAndroid.askForReviewNow(reviewTitle, reviewText, false); // Not Amazon
		OfferService.FireOfferClosed();

		timesReviewWasAsked++;
	}

	private void Close(string obj)
	{
		SystemPopup.Instance.Close();
	}

	public bool IsAskForReviewAvailable()
	{
		// Returns true for the first three asks. After three calls to AskForReview the count is 3
		// and this returns false.
		return timesReviewWasAsked < 3;
	}
}
