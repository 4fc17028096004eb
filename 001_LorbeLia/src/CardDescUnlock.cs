/*
 * A card's unlock condition: a slot, a difficulty, a gate, or none. -1 marks an unset slot or
 * difficulty.
 */
using UnityEngine;

[System.Serializable]
public class CardDescUnlock
{
    [SerializeField]
    GateDesc gate;

    [SerializeField]
    int slot = -1;

    public int Slot
    {
        get { return slot; }
        set { slot = value; }
    }

    [SerializeField]
    int difficulty = -1;

    public int Difficulty
    {
        get { return difficulty; }
        set { difficulty = value; }
    }

    public GateDesc Gate
    {
        get { return gate; }
        set { gate = value; }
    }

    public bool IsValid
    {
        get
        {
            return (Slot > -1 || Difficulty > -1 || Gate != null);
        }
    }

    /// <summary>
    /// Slots 0 to 7 are troll slots and slots 8 to 10 are spell slots. For example, slot 9 is a
    /// spell slot, and slot 11 is neither kind.
    /// </summary>
    public bool IsTrollSlot
    {
        get { return Slot >= 0 && Slot < 8; }
    }

    public bool IsSpellSlot
    {
        get { return Slot >= 8 && Slot <= 10; }
    }

    public bool IsGate
    {
        get { return Gate != null; }
    }
}
