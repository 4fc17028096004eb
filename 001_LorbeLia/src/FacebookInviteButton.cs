/*
 * A button that connects the player to Facebook or, once connected, opens the invite friends
 * dialog, showing the connect reward or the invite reward. Start waits until the game progress has
 * loaded and the Facebook service exists, then subscribes to the service's state changes. Until
 * then OnEnable, OnLocalize and UpdateLayout do nothing. After that, each state change, enable or
 * localisation refreshes the label, reward and visibility.
 */
using System.Collections;
using UnityEngine;

public class FacebookInviteButton : MonoBehaviour
{

	[SerializeField]
	private GameObject buttonContent;

	[SerializeField]
	private UIButton button;

	[SerializeField]
	private UILabel buttonLabel;
	
	[SerializeField]
	private GameObject rewardContent;

	[SerializeField]
	private string connectKey = "Connect";
	
	[SerializeField]
	private string inviteKey = "Invite";

	[SerializeField]
	private IntLabel rewardLabel;

	private bool canBeActivated = true; 

	public bool CanBeActivated 
	{
		get { return canBeActivated; }
		set { canBeActivated = value; }
	}

	private bool started;

	public IEnumerator Start()
	{
		// Polls once per frame; all three must hold before the button does anything.
		while (!Singleton<GameProgress>.HasInstance() || !Singleton<GameProgress>.Instance.Loaded || !Singleton<FacebookService>.HasInstance())
		{
			yield return null;
		}

		started = true;
		Begin();
	}

	protected void Begin()
	{
		Singleton<FacebookService>.Instance.AddStateChangedListener(StateChanged);
	}

	public void OnDestroy()
	{
		if (Singleton<FacebookService>.HasInstance())
		{
			// Unsubscribes only while the service still exists.
			Singleton<FacebookService>.Instance.StateChanged -= StateChanged;
		}
	}

	protected bool HasConnectReward()
	{
		return true;
	}

	protected bool IsConnectRewardAvailable()
	{
		return Singleton<FacebookService>.Instance.IsConnectRewardAvailable();
	}

	protected Reward ConnectReward()
	{
		return Singleton<FacebookService>.Instance.ConnectReward.Reward;
	}

	protected bool HasInviteReward()
	{
		return true;
	}

	protected bool IsInviteRewardAvailable()
	{
		return Singleton<InviteService>.Instance.IsRewardAvailable();
	}

	protected Reward InviteReward()
	{
		return Singleton<InviteService>.Instance.Reward;
	}

	protected void StateChanged(SocialServiceState state)
	{
		UpdateLayout();
	}

	public void OnEnable()
	{
		if (!started)
		{
			return;
		}
		if (button != null)
		{
			// Each enable after start turns the button back on.
			button.isEnabled = true;
		}
		UpdateLayout();
		}

	public void OnLocalize()
	{
		if (!started)
		{
			return;
		}
		UpdateLayout();
	}

	public void SetActive(bool toggle)
	{
		NGUITools.SetActive(buttonContent, toggle);
		if (!toggle)
		{
			// Hiding the button also hides its reward, whatever DisplayReward set.
			NGUITools.SetActive(rewardContent, false);
		}
	}
	
	public void UpdateLayout()
	{
		if (!started)
		{
			return;
		}
		// The connect reward wins while it is available; otherwise the label and reward come from
		// the invite side.
		if (IsConnectRewardAvailable())
		{
			DisplayReward(connectKey, IsConnectRewardAvailable(), ConnectReward());
		}
		else
		{
			DisplayReward(inviteKey, IsInviteRewardAvailable(), InviteReward());
		}
		// Shown only when allowed and the player either can invite or is not yet connected; a
		// connected player who cannot invite sees nothing.
		SetActive(CanBeActivated && (Singleton<FacebookService>.Instance.CanInviteFriends || !Singleton<FacebookService>.Instance.IsConnected));
	}

	private bool CanInviteFriends()
	{
		return Singleton<FacebookService>.Instance.CanInviteFriends;
	}

	private void DisplayReward(string key, bool isRewardAvailable, Reward reward)
	{
		rewardContent.SetActive(isRewardAvailable);
		buttonLabel.text = key.Get();

		// Without a reward, the label keeps its previous number.
		if (isRewardAvailable && reward != null)
		{
			rewardLabel.Value = reward.Gold;
		}
	}

	public void OnInviteFacebook()
	{
		// A connected player goes straight to the invite dialog; otherwise connecting is tried,
		// and the callback chosen below decides whether the connect reward is granted.
		if (Singleton<FacebookService>.Instance.IsConnected)
		{
			Singleton<FacebookService>.Instance.ShowInviteFriendsDialog();
		}
		else if (Singleton<FacebookService>.Instance.IsConnectRewardAvailable())
		{
			Analytics.LogEvent("FacebookConnect", "Source", name);
			Singleton<FacebookService>.Instance.Connect(OnConnectDoneWithReward, Singleton<PopupService>.Instance.ShowConnectFailed);
		}
		else
		{
			Analytics.LogEvent("FacebookConnect", "Source", name);
			Singleton<FacebookService>.Instance.Connect(OnConnectDone, Singleton<PopupService>.Instance.ShowConnectFailed);
		}
	}

	private void OnConnectDone()
	{
		// The invite dialog opens after connecting only when the service says invites are
		// possible.
		if (CanInviteFriends())
		{
			Singleton<FacebookService>.Instance.ShowInviteFriendsDialog();
		}
		UpdateLayout();
	}

	private void OnConnectDoneWithReward()
	{
		Singleton<FacebookService>.Instance.ReceiveConnectReward();
		UpdateLayout();
	}

}
