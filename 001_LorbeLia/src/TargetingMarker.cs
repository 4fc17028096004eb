/*
 * A generic marker base, one singleton per subclass, moves a pointer to a world position or a grid
 * cell, shows it and flags whether the target is valid. Hide returns it to a hidden, valid state
 * with its animation rewound. The square marker stays hidden while the tutorial marker is visible.
 */
using LorbeLia;
using UnityEngine;

public class AreaTargetingMarker : TargetingMarker<AreaTargetingMarker>
{
}

public class PickableTargetingMarker : TargetingMarker<PickableTargetingMarker>
{
}

public class SpellTargetingMarker : TargetingMarker<SpellTargetingMarker>
{
}

public class SquareTargetingMarker : TargetingMarker<SquareTargetingMarker>
{
    public override void PointAt(Grid grid, bool validTarget)
    {
        // The tutorial marker takes priority, so the square marker is hidden instead of being
        // shown.
        if (Singleton<TutorialTargetingMarker>.Instance.Visible)
        {
            Hide();
            return;
        }

        base.PointAt(grid, validTarget);
    }
}

public class TargetingMarker<T> : Singleton<T> where T : class
{
    [SerializeField] private Transform pointer;
    [SerializeField] private GameObject pointerContent;
    [SerializeField] private Animation targetingAnimation;
    private Marker pointerMarkerCache;

    public void Start()
    {
        if (pointer == null)
        {
            LogErrorNullRef("GUI", "pointer", this);
            return;
        }

        if (pointerMarkerCache == null)
        {
            // The Marker component is looked up once and reused by Hide and PointAt.
            pointerMarkerCache = pointer.GetComponent<Marker>();
        }

        Hide();
    }

    public void Hide()
    {
        if (pointerMarkerCache != null)
        {
            // Hiding resets the marker to a valid target.
            pointerMarkerCache.ValidTarget = true;
        }

        if (targetingAnimation != null)
        {
            targetingAnimation.Rewind();
        }

        pointerContent.SetActive(false);
    }

    public bool Visible
    {
        get
        {
            return pointerContent.activeInHierarchy;
        }
    }

    public virtual void PointAt(Grid grid, bool validTarget)
    {
        if (!(Singleton<Layout>.HasInstance()))
        {
            LogErrorNullRef("GUI", "Layout", this);
            return;
        }

        // Converts the grid cell to a screen point through Layout, then to world space through the
        // main camera. The z value is then replaced so the pointer draws in front.
        Vector2 coordinates = Singleton<Layout>.Instance.GridToScreen(grid);
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(coordinates);
        worldPos.z = ZSorter.GetFrontZ();
        PointAt(worldPos, validTarget);
    }

    public void PointAt(Vector3 worldPos, bool validTarget)
    {
        if (pointer == null)
        {
            LogErrorNullRef("GUI", "pointer", this);
            return;
        }

        pointer.position = worldPos;
        pointerContent.SetActive(true);

        if (pointerMarkerCache != null)
        {
            pointerMarkerCache.ValidTarget = validTarget;
        }
    }
}

public class TutorialTargetingMarker : TargetingMarker<TutorialTargetingMarker>
{
}
