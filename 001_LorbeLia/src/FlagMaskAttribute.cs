using UnityEngine;

/// <summary>
/// Marks an enum field that holds a combination of flags rather than one value.
/// </summary>
public class FlagMaskAttribute : PropertyAttribute
{
}
