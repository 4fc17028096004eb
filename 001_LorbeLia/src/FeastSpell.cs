/*
 * Drops Desc.MoonstonesCount food pickables onto the clicked cell, one AddPickable call per count;
 * a count of zero or less drops none.
 */
using UnityEngine;


public class FeastSpell : Ability {
    public FeastSpellDesc Desc {
        get { return base.Desc as FeastSpellDesc; }
    }


    public FeastSpell() {
    }


    protected override void DoAction() {
        Log.Info("Spell", "Feast Spell activated");

        for (int i = 0; i < Desc.MoonstonesCount; i++) {
            Singleton<PickableService>.Instance.AddPickable(Args.Grid, Constants.Instance.PickableFood);
        }
    }
}
