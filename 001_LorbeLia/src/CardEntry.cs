/*
 * Mystery entry that, when performed, spawns cards from a drop table at the mystery's grid and
 * uses the permanent mystery effect.
 */
using System;
using UnityEngine;

[Serializable]
public class CardEntry : MysteryEntry
{
    #region Fields

    [RequiredField]
    [SerializeField]
    DropTableDesc card;

    #endregion

    #region Properties

    public DropTableDesc Card
    {
        get { return card; }
        set { card = value; }
    }

    public override GameObject Effect
    {
        get { return Constants.Instance.MysteryEffectPermanent; }
    }

    #endregion

    #region MysteryEntry

    /// <summary>
    /// Does nothing when no drop table is set, which is the same case where IsValid is false.
    /// </summary>
    public override void PerformAction(Pickable mystery, Stage stage)
    {
        if (Card != null)
        {
            PickableService.Instance.CreateCard(mystery.Grid, card.Entries);
        }
    }

    public override bool IsValid
    {
        get
        {
            return Card != null;
        }
    }

    #endregion
}
