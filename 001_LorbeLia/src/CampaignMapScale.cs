/*
 * Scales the campaign map so its widget bounds span the screen width, times a multiplier. It
 * rescales on enable and on each layout change while active.
 */
using UnityEngine;

public class CampaignMapScale : MonoBehaviour
{
    public float scale = 1f;

    void OnEnable()
    {
        if(gameObject.activeInHierarchy)
        {
            UpdateLayout();
        }
    }

    void Start()
    {
        Singleton<Layout>.Instance.LayoutChanged += UpdateLayout;
    }

    void OnDestroy()
    {
        if (Singleton<Layout>.HasInstance())
            Singleton<Layout>.Instance.LayoutChanged -= UpdateLayout;
    }

    void UpdateLayout()
    {
        if(gameObject.activeInHierarchy)
        {
            Vector3 extents = NGUIMath.CalculateRelativeWidgetBounds(transform).extents;
            if(extents.x != 0 && extents.y != 0)
            {
                // Extents are half-sizes, so the width is extents.x * 2. For example, a map 1024
                // wide on a 2048-pixel screen with scale 1 gets 2 on both axes, which keeps its
                // aspect ratio.
                float correctScale = (Screen.width / (extents.x * 2f)) * scale;
                transform.localScale = new Vector3(correctScale, correctScale, 1);
            }
            else
            {
                Log.Warn("GUI", ErrorCode.InvalidSize, "Cannot scale, extents zero (extents=" + extents + ").", null, this.gameObject);
            }
        }
    }
}
