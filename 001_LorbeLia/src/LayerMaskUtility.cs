/// <summary>
/// Builds layer masks from layer numbers.
/// </summary>
public static class LayerMaskUtility
{
    /// <summary>
    /// A mask with only the given layers set, e.g. layers 5 and 8 give (1 &lt;&lt; 5) | (1 &lt;&lt; 8).
    /// </summary>
    public static int OnlyIncluding(params int[] layers)
    {
        int mask = 0;
        foreach (int layer in layers)
        {
            mask |= 1 << layer;
        }
        return mask;
    }
}
