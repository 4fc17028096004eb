/*
 * Viking unit data with PrefabDir Vikings, an optional Einherjar descriptor and DropGold
 * defaulting to true.
 */
using System;

using UnityEngine;

[Serializable]
public class VikingDesc : UnitDesc
{
    public override string PrefabDir
    {
        get { return "Vikings"; }
    }

    public VikingDesc Einherjar;
    public bool DropGold = true;
}
