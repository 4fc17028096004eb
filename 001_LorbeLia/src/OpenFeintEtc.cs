/*
 * Grid input helpers and one leaderboard row. GridHighlights places row and column bars under the
 * mouse each frame while a named FSM flag is set, picking the bars from the dragged ability's
 * targeting bits. GridMultiTap and GridSwipe both listen to GridClick events. The first counts
 * repeated presses on one cell within a time window, and the second records the cells the mouse
 * crosses between press and release; both report to MainGuiConnect only when it exists.
 * HighscoreEntry fills its labels from a UserScore and refreshes when a matching multiplayer
 * challenge changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GridHighlights : Singleton<GridHighlights>
{
	[SerializeField]
	private string FlagName;

	[SerializeField]
	private GridHighlight gridColumnHighlight;

	[SerializeField]
	private GridHighlight gridRowHighlight;

	/// <summary>
	/// While true, Update hides both bars every frame, even when the flag is set and the mouse is
	/// inside the layout.
	/// </summary>
	public bool SuppressShowing;

	private FSM gridFSM;

	public void HideHighlights()
	{
		gridColumnHighlight.Hide();
		gridRowHighlight.Hide();
	}

	/// <summary>
	/// Example: a flag holding only HighlightRow places the row bar at (gridX, gridY) and hides the
	/// column bar.
	/// </summary>
	public void UpdateHighlights(int gridX, int gridY, TargetingFlag targetingFlag)
	{
		GridHighlights.UpdateHighlight(this.gridColumnHighlight, gridX, gridY, targetingFlag, TargetingFlag.HighlightColumn);
		GridHighlights.UpdateHighlight(this.gridRowHighlight, gridX, gridY, targetingFlag, TargetingFlag.HighlightRow);
	}

	private static void UpdateHighlight(GridHighlight highlight, int gridX, int gridY, TargetingFlag targetingFlag, TargetingFlag barFlag)
	{
		// Every bit of barFlag must be present, so a combined row-and-column value passes both
		// checks.
		if ((targetingFlag & barFlag) == barFlag)
		{
			highlight.Place(gridX, gridY);
		}
		else
		{
			highlight.Hide();
		}
	}

	private static void ToggleRenderers(GameObject gameObject, bool enabled)
	{
		Renderer[] componentsInChildren = gameObject.GetComponentsInChildren<Renderer>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			Renderer renderer = componentsInChildren[i];
			renderer.enabled = enabled;
		}
	}

	public void Start()
	{
		// Serialized references are replaced by the shared instances; the column bar takes
		// InstanceY and the row bar takes InstanceX.
		this.gridColumnHighlight = GridHighlight.InstanceY;
		this.gridRowHighlight = GridHighlight.InstanceX;
		this.gridFSM = Singleton<MainGUIFSM>.Instance.GridFSM;
		this.HideHighlights();
		// Hiding on level end, change and start keeps a bar from carrying over into the next
		// level.
		Stage.LevelEndedEvent += delegate(LevelDesc dummy1, LevelEndType dummy2)
		{
			this.HideHighlights();
		};
		Stage.LevelChangedEvent += delegate(LevelDesc dummy)
		{
			this.HideHighlights();
		};
		Stage.LevelStartedEvent += delegate(LevelDesc desc)
		{
			this.HideHighlights();
		};
	}

	private void Update()
	{
		// All three conditions are rechecked each frame, and failing any of them hides both bars.
		if (this.gridFSM.HasFlag(this.FlagName) && !this.SuppressShowing && Singleton<Layout>.Instance.ContainsMouse())
		{
			AbilityDesc draggedAbilityDesc = Singleton<Drag>.Instance.DraggedAbilityDesc;
			// With nothing dragged, both bits are set, so both bars show.
			TargetingFlag targetingFlag = (draggedAbilityDesc != null) ? draggedAbilityDesc.Targeting : (TargetingFlag.HighlightRow | TargetingFlag.HighlightColumn);
			Grid grid = Singleton<Layout>.Instance.MouseToGrid();
			this.UpdateHighlights(grid.x, grid.y, targetingFlag);
		}
		else
		{
			this.HideHighlights();
		}
	}
}

/// <summary>
/// One tracked cell, with the time of its first tap and the number of taps counted since.
/// </summary>
public class GridTap
{
	public Grid Grid;
	public float TimeStarted;
	public int Count;
}

public class GridMultiTap : MonoBehaviour
{
	[SerializeField]
	private int requiredTaps = 3;

	[SerializeField]
	private float timeFrame = 5f;

	/// <summary>
	/// Holds at most one entry per cell, because OnGridPressed looks a cell up by Equals before
	/// adding it.
	/// </summary>
	private readonly List<GridTap> grids = new List<GridTap>();

	protected void Start()
	{
		// Removing before adding means the handler is registered at most once for this component.
		GridClick.GridPressed -= this.OnGridPressed;
		GridClick.GridPressed += this.OnGridPressed;
	}

	protected void OnDestroy()
	{
		GridClick.GridPressed -= this.OnGridPressed;
	}

	private void OnGridPressed(Grid grid, int id)
	{
		GridTap gridTap = this.grids.Find((GridTap x) => x.Grid.Equals(grid));
		if (gridTap != null)
		{
			gridTap.Count++;
			// With requiredTaps 3, the first tap creates the entry and the third reaches the
			// threshold. The entry is dropped only if OnMultipleTap returns true; otherwise later
			// taps report again with higher counts until the entry expires.
			if (gridTap.Count >= this.requiredTaps && PausableSingleton<MainGuiConnect>.HasInstance() && PausableSingleton<MainGuiConnect>.Instance.OnMultipleTap(gridTap.Grid, gridTap.Count))
			{
				this.grids.Remove(gridTap);
			}
		}
		else
		{
			this.grids.Add(new GridTap
			{
				Grid = grid,
				Count = 1,
				TimeStarted = Time.time
			});
		}
	}

	protected void Update()
	{
		for (int i = this.grids.Count - 1; i >= 0; i--)
		{
			GridTap gridTap = this.grids[i];
			// The window runs from the first tap, not the latest. With timeFrame 5, a first tap at
			// t=10 expires once Time.time passes 15. Walking backwards keeps RemoveAt from
			// skipping entries.
			if (gridTap.TimeStarted + this.timeFrame < Time.time)
			{
				this.grids.RemoveAt(i);
			}
		}
	}
}

public class GridSwipe : MonoBehaviour
{
	/// <summary>
	/// True from the first press until a release, or until the mouse leaves the layout.
	/// </summary>
	private bool swiping;

	private readonly List<Grid> grids = new List<Grid>();

	protected void Start()
	{
		GridClick.GridPressed += this.OnGridPressed;
		GridClick.GridReleased += this.OnGridReleased;
		GridClick.BackgroundReleased += this.OnBackgroundReleased;
	}

	protected void OnDestroy()
	{
		GridClick.GridPressed -= this.OnGridPressed;
		GridClick.GridReleased -= this.OnGridReleased;
		GridClick.BackgroundReleased -= this.OnBackgroundReleased;
	}

	private void OnBackgroundReleased()
	{
		if (this.swiping)
		{
			this.EndSwipe();
		}
	}

	private void OnGridReleased(Grid obj, int id)
	{
		if (this.swiping)
		{
			this.EndSwipe();
		}
	}

	private void OnGridPressed(Grid grid, int id)
	{
		if (!this.swiping)
		{
			this.swiping = true;
			// The pressed cell becomes the first element; further presses during a swipe are
			// ignored.
			this.grids.Add(grid);
		}
	}

	protected void Update()
	{
		if (this.swiping)
		{
			if (Singleton<Layout>.Instance.ContainsMouse())
			{
				Grid grid = Singleton<Layout>.Instance.MouseToGrid();
				// Only changes of cell are appended, so a path A, B, A records three entries but
				// never two A's in a row.
				if (!grid.Equals(this.grids[this.grids.Count - 1]))
				{
					this.grids.Add(grid);
				}
			}
			else
			{
				this.EndSwipe();
			}
		}
	}

	private void EndSwipe()
	{
		// A press and release on a single cell is not reported. The same list is cleared right
		// after OnSwipe returns.
		if (this.swiping && this.grids.Count >= 2 && PausableSingleton<MainGuiConnect>.HasInstance())
		{
			PausableSingleton<MainGuiConnect>.Instance.OnSwipe(this.grids);
		}
		this.grids.Clear();
		this.swiping = false;
	}
}

public class HighscoreEntry : MonoBehaviour
{
	[SerializeField]
	private UILabel indexLabel;

	[SerializeField]
	private UILabel nameLabel;

	[SerializeField]
	private UITexture pictureTexture;

	[SerializeField]
	private UILabel scoreLabel;

	[SerializeField]
	private UISprite star1Sprite;

	[SerializeField]
	private UISprite star2Sprite;

	[SerializeField]
	private UISprite star3Sprite;

	[SerializeField]
	private UIButton challengeButton;

	/// <summary>
	/// Taken from the texture on first enable and used whenever the user has no picture.
	/// </summary>
	private Texture defaultTexture;

	public Leaderboard.UserScore UserScore { get; set; }

	public User User
	{
		get
		{
			return (this.UserScore == null) ? null : this.UserScore.User;
		}
	}

	public int Index { get; set; }

	public void OnEnable()
	{
		if (this.defaultTexture == null)
		{
			this.defaultTexture = this.pictureTexture.mainTexture;
		}
		Singleton<MultiplayerService>.Instance.ChallengeUpdatedEvent += this.ChallengeUpdatedEvent;
		Singleton<MultiplayerService>.Instance.ChallengeRemovedEvent += this.ChallengeUpdatedEvent;
	}

	public void OnDisable()
	{
		if (Singleton<MultiplayerService>.HasInstance())
		{
			Singleton<MultiplayerService>.Instance.ChallengeUpdatedEvent -= this.ChallengeUpdatedEvent;
			Singleton<MultiplayerService>.Instance.ChallengeRemovedEvent -= this.ChallengeUpdatedEvent;
		}
	}

	private void ChallengeUpdatedEvent(MultiplayerChallenge multiplayerChallenge)
	{
		// Any matching challenge event rebuilds the whole row, including the challenge button.
		if (multiplayerChallenge.ToFacebookId == this.User.FacebookId || multiplayerChallenge.ToTwitterId == this.User.TwitterId || multiplayerChallenge.GameCenterId == multiplayerChallenge.ToGameCenterId)
		{
			this.UpdateLayout();
		}
	}

	public void UpdateLayout()
	{
		if (this.User == null)
		{
			return;
		}
		this.nameLabel.text = this.User.NameLoc;
		this.scoreLabel.text = this.UserScore.Score.ToString();
		this.pictureTexture.mainTexture = (this.User.Picture ?? this.defaultTexture);
		// Index is zero-based but shown one-based, so Index 0 displays "#1".
		this.indexLabel.text = "#" + (this.Index + 1);
		if (this.challengeButton != null)
		{
			this.challengeButton.gameObject.SetActive(this.User.CanBeChallenged());
		}
		int num = 0;
		this.star1Sprite.color = ((num >= 0) ? Color.white : Color.grey);
		this.star2Sprite.color = ((num >= 1) ? Color.white : Color.grey);
		this.star3Sprite.color = ((num >= 2) ? Color.white : Color.grey);
	}

	public void OnChallengeClick()
	{
		if (this.User == null)
		{
			return;
		}
		// Disabled before the request so that another click cannot send a second challenge;
		// nothing in this class re-enables it.
		this.challengeButton.isEnabled = false;
		Singleton<MultiplayerService>.Instance.CreateChallenge(this.User);
	}
}
