/*
 * Troll unit data with PrefabDir Trolls, a special ability, regeneration, per-ramp food costs and
 * a check of affordability against the running stage.
 */
using System;
using UnityEngine;

[Serializable]
public class TrollDesc : UnitDesc
{
    public override string PrefabDir
    {
        get { return "Trolls"; }
    }

    public AbilityDesc SpecialAbility;
    public float RegenPoints;

    public int[] FoodCosts;
    public bool Unsellable;

    public int GetFoodCost(int rampIndex)
    {
        if (FoodCosts.Length > 0)
        {
            // Out-of-range ramps clamp to the ends: with costs {10, 20}, ramp 5 gives 20 and ramp
            // -1 gives 10; an empty array gives 0.
            return FoodCosts[Mathf.Clamp(rampIndex, 0, FoodCosts.Length - 1)];
        }

        return 0;
    }

    public bool CanAfford
    {
        get
        {
            // Reads the Stage instance only when one exists; with no stage this falls through to
            // return false.
            if (PausableSingleton<Stage>.HasInstance() && PausableSingleton<Stage>.Instance.Level.InfiniteFood)
            {
                return true;
            }

            if (PausableSingleton<Stage>.HasInstance())
            {
                // Without infinite food, the running stage decides whether this troll is
                // affordable.
                return PausableSingleton<Stage>.Instance.CanAffordTroll(this);
            }

            return false;
        }
    }
}
