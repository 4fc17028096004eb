using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Snaps the scroll view to whichever grid item lies nearest the panel centre when a drag ends,
/// using a spring animation.
/// </summary>
[AddComponentMenu("NGUI/Interaction/Center On Child")]
public class CenterOnItem : MonoBehaviour
{
    [SerializeField]
	private Vector2 offset;
    [SerializeField]
	private StretchGridLayout grid;
	[SerializeField]
	private UIScrollView draggablePanel;
    public SpringPanel.OnFinished onFinished;


	private GameObject mCenteredObject;

    public Vector2 Offset
    {
        get
        {
            return offset;
        }
        set
        {
            offset = value;
        }
    }

    public GameObject centeredObject { get { return mCenteredObject; } }
	[SerializeField] private float springStrength = 8f;

	/// <summary>
	/// Wired to the scroll view and both scroll bars in Start, so releasing any of them triggers a
	/// snap while this component is enabled.
	/// </summary>
	void OnDragFinished ()
	{
		if (enabled) Recenter();
	}

    public void Reset()
    {
		// Editor reset searches upward from this object, so the component must sit inside the
		// scroll view and grid hierarchy.
		draggablePanel = NGUITools.FindInParents<UIScrollView>(gameObject);
		grid = NGUITools.FindInParents<StretchGridLayout>(gameObject);
    }

	public void Start ()
	{
		// Assigns rather than adds, replacing any drag-finished handler already set on the scroll
		// view or scroll bars.
		draggablePanel.onDragFinished = OnDragFinished;
		if (draggablePanel.horizontalScrollBar != null)
			draggablePanel.horizontalScrollBar.onDragFinished = OnDragFinished;
		if (draggablePanel.verticalScrollBar != null)
			draggablePanel.verticalScrollBar.onDragFinished = OnDragFinished;
	}

	public void Recenter ()
	{
		// Figure out which object is closest to the center and select it
		var panel = draggablePanel.panel;
		var panelTrans = panel.cachedTransform;
		// World centre of panel
		var panelCentre = CalculateCenter(panel, offset); 
		// The centre is computed in the parent's local space, so it is converted with the parent's
		// transform to compare against item world positions.
		panelCentre = panelTrans.parent.TransformPoint(panelCentre);
		
		// Projects where the drag would have coasted to: a tenth of momentumAmount times the
		// current momentum, opposite to it, so a fast flick picks an item further along.
		var momentumPosition = panelCentre - draggablePanel.currentMomentum * (draggablePanel.momentumAmount * 0.1f);
		
		// Momentum is cleared so the scroll view stops coasting and only the spring moves the
		// panel.
		draggablePanel.currentMomentum = Vector3.zero;
		float nearestVal = float.MaxValue;
		GameObject nearestObj = null;
		var numchildren = grid.Items.Count;
		for (int i = 0; i < numchildren; ++i)
		{
			var child = grid.Items[i];

			// Squared distance is enough for picking the nearest item and avoids a square root;
			// ties keep the earlier item.
			var val = Vector3.SqrMagnitude(child.transform.position - momentumPosition);
			if (val < nearestVal)
			{
				nearestVal = val;
				nearestObj = child;
			}
		}

        // Stays null when the grid has no items, and then no spring is started.
        mCenteredObject = nearestObj;
		// Move now
		if (mCenteredObject != null)
        {
            var spring = ScrollToObject(mCenteredObject, draggablePanel, offset, springStrength);
            spring.onFinished = onFinished;
		}
	}

	/// <summary>
	/// Static method to scroll a panel to make a given object central.
	/// Object MUST be within hierarchy of draggablePanel
	/// Will be implemented as a spring.
	/// </summary>
	/// <param name="centeredObject"></param>
	/// <param name="draggablePanel"></param>
	public static SpringPanel ScrollToObject(GameObject centeredObject, UIScrollView draggablePanel, Vector3 centerOffset, float springStrength)
	{
		// Stops any coasting before measuring, so the positions read below are where the user
		// left the view.
		draggablePanel.currentMomentum = Vector3.zero; // cancel movement
		
		var panel = draggablePanel.panel;
		var panelTrans = panel.cachedTransform;
		// Transform to move is in local space of panel
		// make sure we use 'position' not 'localPosition' 
		// there can be variation up & down/ on z depending hierarchy that must be taken into account
		var localCenteredObject = panelTrans.InverseTransformPoint(centeredObject.transform.position);
		
		var panelCentre = CalculateCenter(panel, centerOffset);
		panelCentre = panelTrans.parent.TransformPoint(panelCentre);
		// Now convert center back into local space so we can work out the difference in local space
		var localPanelCentre = panelTrans.InverseTransformPoint(panelCentre);
		
		// Now work out how much we need to move it
		var localMove = localCenteredObject - localPanelCentre;
		
		// Restrict to movement?
		if (draggablePanel.movement == UIScrollView.Movement.Vertical)
			localMove.x = 0;
		if (draggablePanel.movement == UIScrollView.Movement.Horizontal)
			localMove.y = 0;
		// Depth is never changed, so the spring only moves the panel in its plane.
		localMove.z = 0;

		// The panel moves opposite to the offset so the item ends up at the centre.
		var pos = panelTrans.localPosition - localMove;
		// inputting the OnFinished for the SpringPanel; this will allow the function that
		// calls for this to set the onFinished back to its intended function
		return SpringPanel.Begin(draggablePanel.gameObject, pos, springStrength);
	}
    
	/// <summary>
	/// Check clipping mechanisms to get "true" center of panel
	/// This won't be (0,0,0) for things like scrollbars which push content off to one side
	/// </summary>
	/// <param name="panel">UIPanel</param>
	/// <returns>Local space vector3 of "true" centre</returns>
	static Vector3 CalculateCenter(UIPanel panel, Vector3 offset)
	{
		var xf = panel.transform;
		Vector4 clip = panel.finalClipRegion;
		// clip.x and clip.y are the clip region's centre offset; for example, a panel at (0,0)
		// with clip centre (-20,0) and zero offset gives (-20,0,0).
		Vector3 bcCenter = xf.localPosition + offset;
		bcCenter.x += clip.x;
		bcCenter.y += clip.y;
		return bcCenter;
	}

	public void OnDrawGizmos ()
	{
	}

}
