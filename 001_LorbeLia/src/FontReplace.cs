/*
 * Points the reference font at the replacement font through its replacement field.
 */
using System;
using UnityEngine;

[Serializable]
public class FontReplace : ReplaceDefinition<UIFont>
{
    protected override void Replace(UIFont reference, UIFont replacement)
    {
        reference.replacement = replacement;
    }
}
