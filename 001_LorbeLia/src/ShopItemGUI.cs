/*
 * Holds the widgets of one shop entry and fills them from a ShopItemDesc. It sets localized texts,
 * a countdown panel, a background sprite picked by the item's flags, the item sprite, one of three
 * cost labels, a new or sale tag and an optional info label. ShopItem calls UpdateLayout when its
 * desc changes or its texts are relocalized, and calls ToggleHighlight to show or hide the
 * highlight widget.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LorbeLia;
using LorbeLia.CardPreview;

[System.Serializable]
public class ShopItemGUI {

    [SerializeField] private UILabel title;
    [SerializeField] private UILabel description;
    [SerializeField] private SpriteCharacterGUI spriteCharacterGUI;
    [SerializeField] private UILabel imageDescription;
    [SerializeField] private GameObject freeCostLabel;
    [SerializeField] private FloatLabel goldCostLabel;
    [SerializeField] private StringLabel moneyCostLabel; 
    [SerializeField] private GameObject newContent;
    [SerializeField] private UILabel redLabel;
    [SerializeField] private GameObject toggleXOff;
    [SerializeField] private UILabel xOffLabel;
    [SerializeField] private UISprite background;
    [SerializeField] private UIWidget hightlight;
    [SerializeField] private List<ShopItemBackground> backgrounds;
    [SerializeField] private TimePanel timePanel;
    /// <summary>
    /// Background heights used when the countdown panel is shown and when it is hidden.
    /// </summary>
    [SerializeField] private int backgroundHeightWithTime = 294;
    [SerializeField] private int backgroundHeightWithoutTime = 312;

    public TimePanel TimePanel
    {
        get { return timePanel; }
    }

    public void Reset()
    {
        // Rebuilds the list with six entries, one per flag, with no sprite names set.
        backgrounds = new List<ShopItemBackground>();
        backgrounds.Add(new ShopItemBackground() { Type = ShopItemFlag.Bundle });
        backgrounds.Add(new ShopItemBackground() { Type = ShopItemFlag.Troll });
        backgrounds.Add(new ShopItemBackground() { Type = ShopItemFlag.Magic });
        backgrounds.Add(new ShopItemBackground() { Type = ShopItemFlag.Upgrade });
        backgrounds.Add(new ShopItemBackground() { Type = ShopItemFlag.Riches });
        backgrounds.Add(new ShopItemBackground() { Type = ShopItemFlag.Ads });
    }

    public void ToggleHighlight(bool toggle)
    {
        NGUITools.SetActive(hightlight.gameObject, toggle);
    }

    public void UpdateLayout(ShopItemDesc desc)
    {
        // A null desc leaves every widget as it was.
        if (desc == null)
        {
            return;
        }

        if (title != null)
        {
            title.text = desc.TitleLoc;
        }

        if (description != null)
        {
            description.text = desc.DescriptionLoc;
        }

        if (imageDescription != null)
        {
            imageDescription.text = desc.ImageDescriptionLoc;
        }

        UpdateTimePanel(desc);

        if (background != null)
        {
            // Takes the first entry whose Type bits all appear in desc.Flags, so list order
            // decides between entries that both match.
            var back = backgrounds.Find(backs => backs.IsFlag(desc.Flags));
            if (back != null)
            {
                background.spriteName = back.Sprite;
            }
            else
            {
                // The background sprite stays as it was when no entry matches.
                Log.Error("Shop", ErrorCode.ShopItemBackgroundNull, "Could not find background for shpo item with flags: " + desc.Flags, desc);
            }
        }

        spriteCharacterGUI.ShowSprite(desc);

        // Free wins over a gold cost, which wins over a money price. When none of these applies,
        // the three cost labels keep their previous state.
        if (desc.IsFree)
        {
            NGUITools.SetActive(freeCostLabel.gameObject, true);
            NGUITools.SetActive(goldCostLabel.gameObject, false);
            NGUITools.SetActive(moneyCostLabel.gameObject, false);
        }
        else if (desc.GoldCost > 0)
        {
            goldCostLabel.Value = desc.GoldCost;

            NGUITools.SetActive(freeCostLabel.gameObject, false);
            NGUITools.SetActive(goldCostLabel.gameObject, true);
            NGUITools.SetActive(moneyCostLabel.gameObject, false);
        }
        else if(!string.IsNullOrEmpty(desc.MoneyCostLoc))
        {
            moneyCostLabel.Value = desc.MoneyCostLoc;

            NGUITools.SetActive(freeCostLabel.gameObject, false);
            NGUITools.SetActive(goldCostLabel.gameObject, false);
            NGUITools.SetActive(moneyCostLabel.gameObject, true);
        }

        // The tag shows for an item not yet viewed or with a valid offer, and it reads as a sale
        // whenever an offer is valid.
        UpdateNewTag(!desc.IsViewed, desc.IsValidOffer);

        if (toggleXOff != null)
        {
            toggleXOff.SetActive(desc.ShowInfoText);

            // The info label text is replaced only while the label is visible.
            if (desc.ShowInfoText)
            {
                xOffLabel.text = desc.InfoLoc;
            }
        }

    }

    private void UpdateNewTag(bool isNew, bool isSale)
    {
        NGUITools.SetActive(newContent, isNew || isSale);

        if (redLabel != null)
        {
            if (isSale)
            {
                redLabel.text = LocalizationExt.Get("Shop.Sale");
            }
            else
            {
                redLabel.text = LocalizationExt.Get("Shop.New");
            }
        }
    }

    private void UpdateTimePanel(ShopItemDesc desc)
    {
        // A valid offer with time left shows the panel only if its time limit is valid, and then
        // sets the background to its with-time height. With no valid offer, the panel is hidden
        // and the background gets its without-time height. When the offer object is missing or no
        // time is left, neither the panel nor the height changes.
        var offerValid = desc.IsValidOffer;

        if (offerValid)
        {
            var offer = desc.ValidOffer;
            if (offer != null)
            {
                if (offer.TimeRemaining.Ticks > 0)
                {
                    var timeActive = offer.TimeLimit.IsValid;
                    TimePanel.SetActive(offer.TimeLimit.IsValid);

                    if (timeActive)
                    {
                        // TimePanel then counts this value down by itself every frame.
                        TimePanel.UpdateLayout(offer.TimeRemaining);

                        if (background != null)
                        {
                            background.height = backgroundHeightWithTime;
                        }
                    }
                }
            }
        }
        else
        {
            TimePanel.SetActive(false);
            if (background != null)
            {
                background.height = backgroundHeightWithoutTime;
            }
        }
    }
}
