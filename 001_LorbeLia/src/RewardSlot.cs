/*
 * Renders one reward, either a gold amount or a single card. It switches among RewardType
 * children, each pairing a content object with a number label, then sets the icon sprite.
 * Visibility of the whole slot is decided by the caller through SetActive.
 */
using UnityEngine;

public class RewardSlot : MonoBehaviour
{
    [SerializeField]
    GameObject content;
    public GameObject Content { get { return content; } set { content = value; } }

    [SerializeField]
    UISprite icon;
    public UISprite Icon { get { return icon; } set { icon = value; } }

    [SerializeField]
    RewardType gold;
    [SerializeField]
    RewardType troll;
    [SerializeField]
    RewardType spell;
    [SerializeField]
    RewardType difficultyUnlock;

    [SerializeField, SpriteNameField]
    string goldIcon;
    public string GoldIcon { get { return goldIcon; } set { goldIcon = value; } }

    public void UpdateLayout(int goldAmount)
    {
        ToggleSprite(this.gold, goldAmount, goldAmount > 0);
        ToggleSprite(troll, 0, false);
        ToggleSprite(spell, 0, false);

        UpdateLayout(GoldIcon);
    }

    public void UpdateLayout(CardReward cardEntry)
    {
        CardDesc desc = cardEntry.Card;

        CardFlag cardFlags = desc.Flags;

        ToggleSprite(gold, 0, false);
        // Troll cards show their cost and spell cards their charge count. A spell with zero
        // charges shows no spell indicator, and the difficulty unlock indicator carries the number
        // 0.
        ToggleSprite(troll, desc.Cost, (cardFlags & CardFlag.Troll) == CardFlag.Troll);
        ToggleSprite(spell, cardEntry.Charges, (cardFlags & CardFlag.Spell) == CardFlag.Spell && cardEntry.Charges > 0);
        ToggleSprite(difficultyUnlock, 0, (cardFlags & CardFlag.DifficultyUnlock) == CardFlag.DifficultyUnlock);

        // The icon comes from the card preview's recruit button sprite, while gold uses the
        // serialized GoldIcon name.
        UpdateLayout(desc.Preview.RecruitButtonSpriteName);
    }

    private void UpdateLayout(string spriteName)
    {
        Icon.UpdateSpriteName(spriteName);
    }

    private void ToggleSprite(RewardType sprite, int label, bool on)
    {
        // Missing parts are logged and skipped, so the remaining ToggleSprite calls in the same
        // update still run.
        if (sprite == null)
        {
            Log.ErrorNullRef("GUI.Card", "sprite", this);
            return;
        }

        if(sprite.Content == null)
        {
            Log.ErrorNullRef("GUI.Card", "sprite.Content", this);
            return;
        }

        NGUITools.SetActive(sprite.Content, on);
        // The label value is written even when its content is hidden.
        sprite.Label.Value = label;
    }

    public void SetActive(bool state)
    {
        NGUITools.SetActive(Content, state);
    }

}
