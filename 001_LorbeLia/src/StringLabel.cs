/*
 * A string value label that shows its value unchanged through the "{0}" format.
 */
using UnityEngine;
using LorbeLia;

[System.Serializable]
public class StringLabel : ValueLabel<string>
{
    public void Start()
    {
        UpdateLayout();
    }

    public override void Reset()
    {
        base.Reset();
        Format = "{0}";
    }
}
