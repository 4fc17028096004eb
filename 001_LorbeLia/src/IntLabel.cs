using System;

/// <summary>
/// Shows a whole number in its label through the label format.
/// </summary>
[Serializable]
public class IntLabel : ValueLabel<int>
{
    public void Start()
    {
        UpdateLayout();
    }
}
