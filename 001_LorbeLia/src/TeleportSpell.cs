/*
 * Lets the player hand a teleport ability to an idling troll at the clicked cell: validity only
 * requires such a troll, and the action swaps that troll's special ability, selects it and moves
 * the grid GUI state machine to TrollPressed.
 */
using UnityEngine;


public class TeleportSpell : Ability {
    public TeleportSpellDesc Desc {
        get { return base.Desc as TeleportSpellDesc; }
    }


    public TeleportSpell() {
    }


    public override bool IsValid(AbilityArgs args) {
        return PausableSingleton<Stage>.Instance.Registry.GetSomeIdlingTroll(args.Grid) != null;
    }


    protected override void DoAction() {
        base.DoAction();

        // Swap teleport ability with any idling Troll
        Troll troll = PausableSingleton<Stage>.Instance.Registry.GetSomeIdlingTroll(Args.Grid);
        if (troll) {
            troll.AI.SwapSpecialAbility(Desc.TeleportAbility);
            PausableSingleton<MainGuiConnect>.Instance.SelectTroll(troll, true);
            Singleton<MainGUIFSM>.Instance.GridFSM.Go("TrollPressed");
        }
    }
}
