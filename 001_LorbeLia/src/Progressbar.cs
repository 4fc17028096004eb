/*
 * A singleton that holds one display per progress bar type and lets the main GUI state machine
 * choose which is shown. Awake gathers the six serialized states into a list. Start subscribes to
 * each state's activation changes, starts each state, and hooks level start, level end and
 * tutorial visibility. A level start asks the state machine for the level's bar type and a level
 * end asks for Off. Each PausableUpdate updates only states whose content is active, and any
 * visibility change sets a flag so the envelope re-anchors once on the next update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Progressbar : PausableSingleton<Progressbar>
{
	[SerializeField]
	private GameObject content;

	[SerializeField]
	private GameObject highlight;

	[SerializeField]
	private GameObject background;

	[SerializeField]
	private UILayout layout;

	[SerializeField]
	private RoundProgressbarState round;

	[SerializeField]
	private WaveProgressbarState wave;

	[SerializeField]
	private BossProgressbarState boss;

	[SerializeField]
	private HealProgressbarState heal;

	[SerializeField]
	private FoodProgressbarState food;

	[SerializeField]
	private TimeProgressbarState time;

	[SerializeField]
	private EnvelopContent envelopContent;

	private bool visibilityChanged;

	private List<ProgressbarState> states;

	public GameObject Background
	{
		get
		{
			return this.background;
		}
		set
		{
			this.background = value;
		}
	}

	public LevelDesc Level
	{
		get
		{
			return PausableSingleton<Stage>.Instance.Level;
		}
	}

	public override void Awake()
	{
		base.Awake();
		// This list fixes the order in which states are started and updated, and Start depends on
		// Awake having built it.
		this.states = new List<ProgressbarState>
		{
			this.round,
			this.wave,
			this.boss,
			this.heal,
			this.food,
			this.time
		};
	}

	public void Start()
	{
		Stage.LevelEndedEvent -= this.InstanceOnLevelEndedEvent;
		Stage.LevelEndedEvent += this.InstanceOnLevelEndedEvent;
		Stage.LevelStartedEvent -= this.OnLevelStarted;
		Stage.LevelStartedEvent += this.OnLevelStarted;
		TutorialPanel.GUIElementVisibilityChangedEvent += this.OnGUIElementVisibilityChanged;
		for (int i = 0; i < this.states.Count; i++)
		{
			ProgressbarState progressbarState = this.states[i];
			progressbarState.ActiveChanged -= this.ProgressbarStateOnActiveChanged;
			progressbarState.ActiveChanged += this.ProgressbarStateOnActiveChanged;
			progressbarState.Start();
		}
	}

	private void OnDestroy()
	{
		Stage.LevelEndedEvent -= this.InstanceOnLevelEndedEvent;
		Stage.LevelStartedEvent -= this.OnLevelStarted;
		TutorialPanel.GUIElementVisibilityChangedEvent -= this.OnGUIElementVisibilityChanged;
	}

	private void OnGUIElementVisibilityChanged(GUIElementId elementId, GUIElementVisibility visibility)
	{
		if (elementId == GUIElementId.ProgressBar)
		{
			// Any visibility other than Hidden shows the content, and only Highlighted shows the
			// highlight.
			this.content.SetActive(visibility != GUIElementVisibility.Hidden);
			this.highlight.SetActive(visibility == GUIElementVisibility.Highlighted);
		}
		// The flag is set for every element id, not only the progress bar, so any tutorial
		// visibility change triggers a re-anchor.
		this.visibilityChanged = true;
	}

	private void InstanceOnLevelEndedEvent(LevelDesc levelDesc, LevelEndType levelEndType)
	{
		Singleton<MainGUIFSM>.Instance.Go(ProgressBarType.Off);
	}

	private void ProgressbarStateOnActiveChanged(bool isActive)
	{
		// The background matches the state that just changed, and the layout is repositioned so
		// the shown contents line up.
		this.ToggleBackground(isActive);
		this.layout.Reposition();
		this.visibilityChanged = true;
	}

	private void OnLevelStarted(LevelDesc obj)
	{
		Singleton<MainGUIFSM>.Instance.Go(this.Level.ProgressBar);
	}

	private void ToggleBackground(bool toggle)
	{
		NGUITools.SetActive(this.Background, toggle);
		this.visibilityChanged = true;
	}

	protected override void PausableUpdate()
	{
		for (int i = 0; i < this.states.Count; i++)
		{
			ProgressbarState progressbarState = this.states[i];
			// Hidden states are not updated, so their values stay as they were until their content
			// is active again.
			if (progressbarState.IsContentActive)
			{
				progressbarState.PausableUpdate();
			}
		}
		if (this.visibilityChanged)
		{
			// Re-anchoring happens here at most once per update, however many changes arrived
			// since the last one.
			this.envelopContent.UpdateAnchors();
			this.visibilityChanged = false;
		}
	}

	/// <summary>
	/// Maps a bar type to its state name, for example GatherMoonstone to "GatherMoonstone". Any
	/// type not listed maps to "Off".
	/// </summary>
	public static string TypeToState(ProgressBarType type)
	{
		switch (type)
		{
		case ProgressBarType.Round:
			return "Round";
		case ProgressBarType.Progress:
			return "Progress";
		case ProgressBarType.BossHealth:
			return "BossHealth";
		case ProgressBarType.GatherMoonstone:
			return "GatherMoonstone";
		case ProgressBarType.Heal:
			return "Heal";
		case ProgressBarType.Timer:
			return "Timer";
		default:
			return "Off";
		}
	}
}
