/*
 * Shows one leaderboard as a list and lets the player cycle through the configured boards. Setting
 * Current resolves the descriptor, moves the update subscription to the new leaderboard and asks
 * it to load. UpdateLayout then rebuilds the grid rows sorted by score, with the Facebook login
 * row kept last. Redraws come from enabling the panel, leaderboard updates, user list updates and
 * the Facebook connect callback, while Initialize and Shutdown manage the service subscriptions.
 */
using System;
using System.Collections.Generic;
using TrollsModel;
using UnityEngine;

public class LeaderboardPanel : ServiceSingleton<LeaderboardPanel>
{
	[SerializeField]
	private UILayout layout;
	[SerializeField]
	private UILabel subtitle;
	[SerializeField]
	private GameObject leaderboardItemPrefab;
	[SerializeField]
	private StretchGridLayout grid;
	[SerializeField]
	private EnvelopContent envelop;
	[SerializeField]
	private GameObject background;
	[SerializeField]
	private List<LeaderboardDesc> leaderboards;
	[SerializeField]
	private FacebookLoginOrInvite facebookLogin;
	[SerializeField]
	private UISprite facebookBackground;
	/// <summary>
	/// Identity of the board on screen; the Current setter derives currentDesc and leaderboard from
	/// it.
	/// </summary>
	private LeaderboardId current;
	private LeaderboardDesc currentDesc;
	private Leaderboard leaderboard;
	public UILabel Subtitle
	{
		get
		{
			return this.subtitle;
		}
		set
		{
			this.subtitle = value;
		}
	}
	public GameObject LeaderboardItemPrefab
	{
		get
		{
			return this.leaderboardItemPrefab;
		}
		set
		{
			this.leaderboardItemPrefab = value;
		}
	}
	public StretchGridLayout Grid
	{
		get
		{
			return this.grid;
		}
		set
		{
			this.grid = value;
		}
	}
	public LeaderboardId Current
	{
		get
		{
			return this.current;
		}
		set
		{
			this.current = value;
			// A missing descriptor is logged, not fatal. currentDesc stays null, which blanks the
			// subtitle and makes the arrow buttons start from an IndexOf result of -1.
			this.currentDesc = LeaderboardRegistry.FindByName(this.Current.LeaderboardName);
			if (this.currentDesc == null)
			{
				Log.Error("GUI", ErrorCode.LeaderboardDescNotFound, "Cannot find LeaderboardDesc with name " + this.Current.LeaderboardName + " in LeaderboardRegistry.", this);
			}
			// Unhooks the previous leaderboard first, so only the current one triggers redraws.
			if (this.leaderboard != null)
			{
				this.leaderboard.UpdatedEvent -= this.LeaderboardUpdatedEvent;
			}
			// After TryToLoad, the leaderboard's UpdatedEvent redraws the panel through
			// LeaderboardUpdatedEvent.
			this.leaderboard = LeaderboardService.Get(this.current, true);
			this.leaderboard.TryToLoad();
			this.leaderboard.UpdatedEvent += this.LeaderboardUpdatedEvent;
		}
	}
	protected override void Initialize()
	{
		// Removing before adding keeps a repeated Initialize from subscribing twice.
		UserService.UsersUpdated -= this.InstanceOnUsersUpdated;
		UserService.UsersUpdated += this.InstanceOnUsersUpdated;
		Singleton<FacebookService>.Instance.AddStateChangedListener(this.InstanceOnStateChanged);
	}
	protected override void Shutdown()
	{
		UserService.UsersUpdated -= this.InstanceOnUsersUpdated;
		if (Singleton<FacebookService>.HasInstance())
		{
			// Unsubscribes only while the Facebook service still exists.
			Singleton<FacebookService>.Instance.StateChanged -= this.InstanceOnStateChanged;
		}
	}
	private void InstanceOnStateChanged(SocialServiceState state)
	{
		Debug.Log("InstanceOnStateChanged: " + state);
		this.facebookLogin.UpdateLayout(state);
	}
	private void InstanceOnUsersUpdated(List<User> users)
	{
		Debug.Log("users updated: " + this.Current);
		// User updates can arrive before any board has been chosen, and then there is nothing to
		// redraw.
		if (this.Current != null)
		{
			this.UpdateLayout(this.Current);
		}
	}
	private void LeaderboardUpdatedEvent()
	{
		this.UpdateLayout(this.Current);
	}
	public void OnEnable()
	{
		// Every enable starts on the stars-received board.
		this.UpdateLayout(LeaderboardId.StarsReceived);
		Analytics.LogTimedEvent("ViewLeaderboards");
	}
	public void UpdateLayout(LeaderboardId leaderboardId)
	{
		if (leaderboardId == null)
		{
			Log.ErrorNullRef("Leaderboard", "leaderboardId", this);
			return;
		}
		// Switching only when the id differs avoids reloading and resubscribing on each redraw.
		// The same id just rebuilds the rows from the current entries.
		if (!leaderboardId.Equals(this.Current))
		{
			this.Current = leaderboardId;
			this.subtitle.text = ((this.currentDesc != null) ? this.currentDesc.TitleLoc : string.Empty);
		}
		List<Leaderboard.UserScore> entries = this.leaderboard.Entries;
		// Rows use level formatting only for the all-time Valhalla board.
		this.UpdateGridWithItems(this.leaderboard.LeaderboardDesc == LeaderboardRegistry.ValhallaAllTime, entries);
		// The background is hidden when the board has no entries.
		NGUITools.SetActive(this.background, entries.Count > 0);
		this.facebookLogin.UpdateLayout();
		this.envelop.UpdateAnchors();
	}
	private void UpdateGridWithItems(bool isLevel, List<Leaderboard.UserScore> entries)
	{
		// The login row is detached before DestroyItems so it can be added back at the end of the
		// list.
		this.Grid.RemoveItem(this.facebookLogin.Content);
		this.Grid.DestroyItems();
		// Sorts the leaderboard's own entry list in place, highest score first.
		entries.Sort(this.CompareEntries);
		for (int i = 0; i < entries.Count; i++)
		{
			Leaderboard.UserScore userScore = entries[i];
			LeaderboardItem leaderboardItem = this.Grid.CreateItem<LeaderboardItem>(this.LeaderboardItemPrefab);
			if (leaderboardItem != null)
			{
				// Rank is i + 1, and the total passed is the entry count plus one.
				leaderboardItem.UpdateLayout(isLevel, i + 1, entries.Count + 1, userScore);
			}
		}
		this.Grid.AddItem(this.facebookLogin.Content);
		// Item count includes the login row, and an even count makes its background transparent.
		// For example, 3 entries plus the login row gives 4 items and alpha 0, while 4 entries
		// gives 5 items and alpha 0.23.
		this.facebookBackground.alpha = ((this.Grid.Items.Count % 2 == 0) ? 0f : 0.23f);
		this.Grid.Reposition();
		this.layout.Reposition();
	}
	private int CompareEntries(Leaderboard.UserScore x, Leaderboard.UserScore y)
	{
		// Returns y minus x, so higher scores sort first.
		return y.Score - x.Score;
	}
	public void OnLeftClick()
	{
		int index = this.leaderboards.IndexOf(this.currentDesc);
		index--;
		// Stepping left from the first board wraps to the last. An unknown current descriptor
		// gives -1, goes to -2 and also wraps to the last.
		if (index < 0)
		{
			index = this.leaderboards.Count - 1;
		}
		LeaderboardDesc leaderboardDesc = this.leaderboards[index];
		this.UpdateLayout(new LeaderboardId
		{
			LeaderboardName = leaderboardDesc.Name
		});
	}
	public void OnRightClick()
	{
		int index = this.leaderboards.IndexOf(this.currentDesc);
		index++;
		// Stepping right past the last board wraps to 0, and an unknown current descriptor (-1)
		// moves to 0.
		if (index > this.leaderboards.Count - 1)
		{
			index = 0;
		}
		LeaderboardDesc updated = this.leaderboards[index];
		this.SelectLeaderboard(updated);
	}
	/// <summary>
	/// Boards are chosen by name, and the Current setter resolves the descriptor again from that
	/// name.
	/// </summary>
	public void SelectLeaderboard(LeaderboardDesc updated)
	{
		this.UpdateLayout(new LeaderboardId
		{
			LeaderboardName = updated.Name
		});
	}
	public void OnInviteFacebookFriendsClick()
	{
		Singleton<FacebookService>.Instance.ShowInviteFriendsDialog();
	}
	public void OnFacebookLoginClick()
	{
		Analytics.LogEvent("FacebookConnect", "Source", base.Name);
		// Redraws the current board when Connect invokes the first callback; no second callback is
		// given.
		Singleton<FacebookService>.Instance.Connect(delegate
		{
			this.UpdateLayout(this.Current);
		}, null);
	}
}
