using System;

/// <summary>
/// Shows a decimal number in its label through the label format.
/// </summary>
[Serializable]
public class FloatLabel : ValueLabel<float>
{
    public void Start()
    {
        UpdateLayout();
    }
}
