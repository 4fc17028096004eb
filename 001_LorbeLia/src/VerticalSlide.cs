/*
 * Slides a panel in from one screen edge or back out again, driving a TweenPosition between an
 * off-screen offset and the origin. Visibility follows an FSM: a named flag turning on or off, or
 * entering and leaving a named state. Start subscribes once to layout changes and to the FSM
 * events, fills in any missing tween and panel references, and lays out. UpdateLayout recomputes
 * the hidden offset from the panel's measured bounds and plays the tween forward to show or in
 * reverse to hide.
 */
using UnityEngine;

public class VerticalSlide : MonoBehaviour
{
    public enum Side
    {
        Bottom,
        Left,
        Right,
        Top,
    }

	/// <summary>
	/// Names the FSM found through MainGUIFSM in Start, whose FlagChanged and StateChanged events
	/// drive visibility.
	/// </summary>
	[SerializeField] private string fsm;
	[SerializeField] private string FlagName;
	[SerializeField] private string state;
    public TweenPosition tweenPosition;
    public UIPanel panel;
    public Side side = Side.Top;
    private bool visible = false;
    private bool started;

    /// <summary>
    /// Only an actual change triggers UpdateLayout, so repeated show or hide events do not restart
    /// the tween.
    /// </summary>
    private bool Visible
    {
        get
        {
            return visible;
        }
        set
        {
            if (visible != value)
            {
                visible = value;
                UpdateLayout();
            }
        }
    }

	private void OnFlagChanged(string flagName, bool enabled)
	{
		if (flagName == FlagName)
			Visible = enabled;
	}


	/// <summary>
	/// Entering the watched state shows the panel and leaving it hides it. The target state is
	/// checked first, so a transition from the state to itself leaves it shown.
	/// </summary>
	private void OnStateChanged(State fromState, State toState)
	{
		if (state == toState.Name)
			Visible = true;
		else if (state == fromState.Name)
			Visible = false;
	}


    /// <summary>
    /// Layout is refreshed on re-enable only after Start has run, because before that the tween and
    /// panel references may not be filled in yet.
    /// </summary>
    public virtual void OnEnable()
    {
        if (gameObject.activeInHierarchy && started)
        {
            UpdateLayout();
        }
    }

    /// <summary>
    /// The started guard keeps the event subscriptions from being added more than once.
    /// </summary>
    private void Start()
    {
        if (!started)
        {
            Singleton<Layout>.Instance.LayoutChanged += UpdateLayout;
				
			// Register for all state changes
			FSM mainFSM = Singleton<MainGUIFSM>.Instance.FindFSM(fsm);
			mainFSM.FlagChanged += OnFlagChanged;
			mainFSM.StateChanged += OnStateChanged;

            if (tweenPosition == null)
            {
                tweenPosition = gameObject.GetComponent<TweenPosition>();
            }

            if (panel == null)
            {
                panel = gameObject.GetComponent<UIPanel>();
            }

            UpdateLayout();
				
            started = true;
        }
    }
		
    /// <summary>
    /// Only the Layout subscription is removed here, and only if the Layout singleton still exists.
    /// </summary>
    private void OnDestroy()
    {
        if (Singleton<Layout>.HasInstance())
            Singleton<Layout>.Instance.LayoutChanged -= UpdateLayout;
    }

    protected virtual void Scale()
    {
    }

    /// <summary>
    /// From is the hidden offset and to is the origin, so Play(true) slides in and Play(false)
    /// slides back out. The from position is recomputed every time so it tracks size changes.
    /// </summary>
    private void UpdateLayout()
    {
        Vector3 hidePosition = CalculateHidePosition();

        if (tweenPosition != null)
        {
            tweenPosition.from = hidePosition;
            tweenPosition.to = new Vector3(0, 0, 0);
        }
        else
        {
            Log.Error(Log.Category.GUI, ErrorCode.None, "TweenPosition missing,", this.name, gameObject);
        }

        if (tweenPosition != null)
        {
            tweenPosition.Play(visible);
        }
    }
	
    /// <summary>
    /// The panel is activated first so its widget bounds can be measured. The offset is the panel's
    /// full size along the chosen axis times this object's scale. For example, a panel 300 units
    /// tall with scale 1 slid from Top hides at y 300.
    /// </summary>
    private Vector3 CalculateHidePosition()
    {
		ActiveInStates.SetActive(panel.gameObject, true);

        Bounds Bounds = NGUIMath.CalculateRelativeWidgetBounds(panel.transform);
        Vector3 position = new Vector3();

        switch (side)
        {
            case Side.Bottom:
                position.y = -2 * Bounds.extents.y * transform.localScale.y;
                break;

            case Side.Left:
                position.x = -2 * Bounds.extents.x * transform.localScale.x;
                break;

            case Side.Right:
                position.x = 2 * Bounds.extents.x * transform.localScale.x;
                break;

            case Side.Top:
                position.y = 2 * Bounds.extents.y * transform.localScale.y;
                break;
        }

        return position;
    }
}
