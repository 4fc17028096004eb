/*
 * Drives one card tile: given a Card, it switches backgrounds, cost or charges, icon and status
 * markers on or off, and it forwards clicks to its CardGrid. The grid must assign CardGrid and
 * Card before it calls UpdateLayout. Selection, forced and banned state come from the grid, which
 * reads the selection panel and the current Stage. Level membership comes from the LevelCards
 * singleton.
 */
using LorbeLia.CardPreview;
using UnityEngine;

public class CardButton : MonoBehaviour
{
    #region Inspector

    [SerializeField] private UISprite icon;
    [SerializeField] private GameObject iconContent;
    [SerializeField] private GameObject backgroundTroll;
    [SerializeField] private GameObject backgroundSpell;
    [SerializeField] private GameObject backgroundCanBeBought;
    [SerializeField] private GameObject foreground;
    [SerializeField] private GameObject lockIcon;
    [SerializeField] private GameObject bannedIcon;
    [SerializeField] private GameObject newContent;
    [SerializeField] private GameObject questIcon;
    [SerializeField] private GameObject selected;
    [SerializeField] private UILabel redLabel;

    [SerializeField] private IntLabel trollCostLabel;
    [SerializeField] private IntLabel spellCostLabel;
    [SerializeField] private GameObject spellCostLabelContent;

    [SerializeField] private IntLabel chargesLabel;
    [SerializeField] private GameObject chargesLabelContent;

    #endregion

    public CardGrid CardGrid { get; set; }

    public bool AddedToLevelCards { get { return Singleton<LevelCards>.Instance.IsCardSelected(Card); } }

    /// <summary>
    /// These checks and AddedToLevelCards dereference Card, so callers must guard them;
    /// UpdateLayout does this by short-circuiting on Card != null.
    /// </summary>
    public bool IsSelected { get { return CardGrid.IsCardSelected(Card.Desc); } }

    public bool Forced { get { return CardGrid.IsForced(Card.Desc); } }

    public bool Banned { get { return CardGrid.IsBanned(Card.Desc); } }

    public bool IsNew
    {
        get { return Card != null && Card.Desc != null && Card.Desc.IsNew; }
    }

    public bool IsSale
    {
        get { return Card != null && Card.Desc != null && Card.Desc.IsSale; }
    }

    public bool IsPremium
    {
        // True for a card that can be bought but is not in the deck yet. It reads Card.Desc with
        // no null check and is only reached in the non-null branch of UpdateLayout.
        get { return (Card.Desc.CanBeBought && !Card.Desc.IsInDeck); }
    }

    public Card Card { get; set; }

    /// <summary>
    /// With Card null the icon and cost parts are left as they were and only iconContent hides, and
    /// the selected, lock, banned and foreground parts are turned off.
    /// </summary>
    public void UpdateLayout()
    {
        if (Card != null)
        {
            icon.UpdateSpriteName(Card.Desc.Preview.RecruitButtonSpriteName);

            CardFlag flags = Card.Desc.Flags;
            // The troll and spell backgrounds toggle independently, so a card with both flags
            // shows both and a card with neither shows none.
            ToggleSprite(backgroundTroll, (flags & CardFlag.Troll) == CardFlag.Troll);
            trollCostLabel.Value = Card.Desc.Cost;

            ToggleSprite(backgroundSpell, (flags & CardFlag.Spell) == CardFlag.Spell);
            spellCostLabel.Value = Card.Desc.Cost;
            chargesLabel.Value = Card.Charges;

            // At most one of cost and charges shows. Charges 0 shows the spell cost, Charges 3
            // shows "3" and hides the cost, and a negative count hides both.
            ToggleSprite(spellCostLabelContent, Card.Charges == 0);
            ToggleSprite(chargesLabelContent, Card.Charges > 0);

            ToggleSprite(backgroundCanBeBought, IsPremium);
        }

        ToggleSprite(selected, Card != null && IsSelected);
        ToggleSprite(iconContent,Card != null);

        ToggleSprite(lockIcon, Card != null && Forced);

        UpdateNewTag();

        NGUITools.SetActive(questIcon, IsQuest);
        ToggleSprite(bannedIcon, Card != null && Banned);

        ToggleSprite(foreground, Card != null && AddedToLevelCards);
    }

    private void UpdateNewTag()
    {
        // The badge shows for new or on-sale cards; for a card that is both, the sale text wins.
        NGUITools.SetActive(newContent, IsNew || IsSale);
        if (redLabel != null)
        {
            if (IsSale)
            {
                redLabel.text = "Shop.Sale".Get();
            }
            else
            {
                redLabel.text = "Shop.New".Get();
            }
        }
    }

    public bool IsCardNew { get { return Card != null && Card.Desc != null && Card.Desc.IsNew; } }
    public bool IsShopItemNew { get { return Card != null && Card.Desc != null && Card.Desc.ShopItem != null && Card.Desc.ShopItem.IsNew; } }
    public bool IsQuest { get { return Card != null && Card.Desc != null && Card.Desc.IsQuest; } }

    /// <summary>
    /// A missing part is logged and skipped, so one unassigned Inspector reference does not stop
    /// the rest of the layout.
    /// </summary>
    private void ToggleSprite(GameObject sprite, bool on)
    {
        if (sprite == null)
        {
            Log.ErrorNullRef("GUI.Card", "sprite", this);
            return;
        }

        NGUITools.SetActive(sprite, on);
    }

    public void OnClick()
    {
        CardGrid.OnCardButtonClick(this);
    }
}
