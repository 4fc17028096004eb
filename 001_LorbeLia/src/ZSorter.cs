/*
 * Computes z depths for sorting: each grid row gets a lane of six layers plus one unit thickness,
 * each layer holds 20 unit slots, and rows with higher y get more negative z.
 */
using UnityEngine;

public class ZSorter {
    public const int FrontLayer = 0;
    public const int ProjectileLayer = 1;
    public const int VikingLayer = 2;
    public const int TrollLayer = 3;
    public const int CorpseLayer = 4;
    public const int BackLayer = 5;

    private const int unitCount = 20;

    public static float LaneThickness { get { return 6 * LayerThickness + Constants.Instance.UnitThickness; } }
    public static float LayerThickness { get { return unitCount * Constants.Instance.UnitThickness; } }

    public static float GetBetweenZ(int gridY, bool upper) {
        // With upper true, the result lies just in front of the row above's front layer; otherwise
        // it lies in front of this row's front layer.
        return upper ? GetFrontLayerZ(gridY - 1) - Constants.Instance.UnitThickness : GetFrontLayerZ(gridY) - Constants.Instance.UnitThickness;
    }

    /// <summary>
    /// With unit thickness t, a layer is 20t and a lane 121t, so GetZ(0, 2, 25) = -242t + 40t + 5t
    /// = -197t, since slot 25 wraps to 5.
    /// </summary>
    public static float GetZ(int gridY, float layer = 0, int unitIndex = 0) {
        return -(gridY + 2)*LaneThickness + layer*LayerThickness + unitIndex%unitCount*Constants.Instance.UnitThickness;
    }

    public static float GetFrontLayerZ(int gridY) {
        return GetZ(gridY, FrontLayer, 0);
    }

    public static float GetBackLayerZ(int gridY) {
        return GetZ(gridY, BackLayer, 19);
    }

    public static float GetFrontZ() {
        return -999;
    }

    public static float GetBackZ() {
        return 0;
    }

    public static float GetLavaZ() {
        return 0.5f;
    }

    public static float GetShadowZ() {
        return -1;
    }
}
