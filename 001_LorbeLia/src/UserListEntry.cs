/*
 * One row of a user list showing a name, a picture and a challenge button. The button appears only
 * for other users who are not already challenged. While enabled, the row listens to challenge
 * update and removal events, and it redraws only when a challenge involves its own user.
 */
using UnityEngine;

public class UserListEntry : MonoBehaviour 
{
	[SerializeField]
	private UILabel nameLabel;
	[SerializeField]
	private UIButton challengeButton;
	[SerializeField]
	private UITexture pictureTexture;

	private Texture defaultTexture;

	public User User { get; set; }

	public void OnEnable()
	{
		// The prefab's original texture is kept once, so users without a picture fall back to it.
		if (defaultTexture == null)
		{
			defaultTexture = pictureTexture.mainTexture;
		}
		Singleton<MultiplayerService>.Instance.ChallengeUpdatedEvent += ChallengeUpdatedEvent;
		Singleton<MultiplayerService>.Instance.ChallengeRemovedEvent += ChallengeUpdatedEvent;
	}

	public void OnDisable()
	{
		if (Singleton<MultiplayerService>.HasInstance())
		{
			Singleton<MultiplayerService>.Instance.ChallengeUpdatedEvent -= ChallengeUpdatedEvent;
			Singleton<MultiplayerService>.Instance.ChallengeRemovedEvent -= ChallengeUpdatedEvent;
		}
	}

	private void ChallengeUpdatedEvent(MultiplayerChallenge challenge)
	{
		// A challenge sent by or to this user concerns the row; any other is ignored.
		if (User != challenge.FromUser && User != challenge.ToUser)
		{
			return;
		}
		UpdateLayout();
	}

	public void UpdateLayout()
	{
		if (User == null)
		{
			return;
		}
	
		nameLabel.text = User.NameLoc;
		pictureTexture.mainTexture = User.Picture ?? defaultTexture;

		if (challengeButton != null)
		{
			challengeButton.gameObject.SetActive(!User.IsMe && !IsUserAlreadyChallenged());
		}
	}

	private bool IsUserAlreadyChallenged()
	{
		return Singleton<MultiplayerService>.Instance.IsUserChallenged(User);
	}

	public void OnChallengeClick()
	{
		if (User == null)
		{
			return;
		}
		// The button is hidden at once, before the service reports the new challenge.
		challengeButton.gameObject.SetActive(false);
		Singleton<MultiplayerService>.Instance.CreateChallenge(User);
	}
}
