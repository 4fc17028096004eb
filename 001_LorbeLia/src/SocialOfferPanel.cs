/*
 * Reward offer that asks the player to connect Facebook or Twitter. The two small serializable
 * panels are owned by SocialOfferPanel; each waits for its service singleton and then registers a
 * state listener. That listener closes the offer once the service reports Connected, unless
 * GameProgress.FacebookConnected is already set. UpdateLayout shows the gold reward and only the
 * content for the offer's network. Close moves the map state and then the off state.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class FacebookOfferPanel
{
	[SerializeField]
	private GameObject content;
	
	public IEnumerator Start()
	{
		while (!Singleton<FacebookService>.HasInstance())
		{
			yield return null;
		}
		
		Singleton<FacebookService>.Instance.AddStateChangedListener(InstanceOnStateChanged);
	}
	
	private void InstanceOnStateChanged(SocialServiceState facebookState)
	{
		// States other than Connected are ignored, so failures or disconnects leave the offer
		// open.
		if (facebookState != SocialServiceState.Connected)
		{
			return;
		}
		
		if (Singleton<GameProgress>.Instance.FacebookConnected)
		{
			return;
		}
		
		Singleton<SocialOfferPanel>.Instance.Close();
	}
	
	public void SetActive(bool isFacebook)
	{
		NGUITools.SetActive(content, isFacebook);
	}
}

[System.Serializable]
public class TwitterOfferPanel
{
	[SerializeField]
	private GameObject content;
	
	public IEnumerator Start()
	{
		while (!Singleton<TwitterService>.HasInstance())
		{
			yield return null;
		}
		
		Singleton<TwitterService>.Instance.AddStateChangedListener(InstanceOnStateChanged);
	}
	
	private void InstanceOnStateChanged(SocialServiceState twitterState)
	{
		if (twitterState != SocialServiceState.Connected)
		{
			return;
		}
		
		if (Singleton<GameProgress>.Instance.FacebookConnected)
		{
			return;
		}
		
		Singleton<SocialOfferPanel>.Instance.Close();
	}
	
	public void SetActive(bool isFacebook)
	{
		NGUITools.SetActive(content, isFacebook);
	}
}

public class SocialOfferPanel : Singleton<SocialOfferPanel>
{
	[SerializeField]
	private FSMStateName offState;
	[SerializeField]
	private FSMStateName mapState;
	[SerializeField]
	private FacebookOfferPanel facebook;
	[SerializeField]
	private TwitterOfferPanel twitter;
	[SerializeField]
	private IntLabel goldRewardLabel;
	[SerializeField]
	private RewardOfferDesc testOffer;

	public IEnumerator Start()
	{
		// Runs the waits one after the other, so the Twitter listener is registered only after the
		// Facebook one.
		yield return StartCoroutine(facebook.Start());
		yield return StartCoroutine(twitter.Start());
		if (Application.isEditor && Application.loadedLevelName == "SocialOffer")
		{
			UpdateLayout(testOffer);
		}
	}
	
	public void OnFacebookConnect()
	{
		Singleton<FacebookService>.Instance.Connect(null, null);
	}
	
	public void OnTwitterConnect()
	{
		Singleton<TwitterService>.Instance.Connect(null, null);
	}
	
	public void UpdateLayout(RewardOfferDesc offerDesc)
	{
		goldRewardLabel.Value = offerDesc.Reward.Gold;
		// Only the Facebook share offer shows the Facebook content; any other offer shows the
		// Twitter content.
		bool isFacebook = offerDesc == OfferRegistry.Social_FacebookShareOffer;
		facebook.SetActive(isFacebook);
		twitter.SetActive(!isFacebook);
	}

	public void Close()
	{
		// The map state is entered before the off state.
		mapState.Go();
		offState.Go();
	}
}
