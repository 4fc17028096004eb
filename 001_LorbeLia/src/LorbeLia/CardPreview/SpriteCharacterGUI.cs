/*
 * Shows a character sprite for either a shop item or a card, reducing both to a sprite name.
 */
using System;
using UnityEngine;

namespace LorbeLia.CardPreview
{
    [Serializable]
    public class SpriteCharacterGUI
    {
        [SerializeField]
        private UISprite sprite;

        public UISprite Sprite
        {
            get
            {
                return sprite;
            }
            set
            {
                sprite = value;
            }
        }

        public void ShowSprite(ShopItemDesc desc)
        {
            // A single-card unlock uses its default card's info sprite; any other item uses its
            // own sprite name.
            if (desc.IsSingleCardUnlock)
            {
                ShowSprite(desc.DefaultCard);
            }
            else
            {
                ShowSprite(desc.SpriteName);
            }
        }

        public void ShowSprite(CardDesc desc)
        {            
            ShowSprite(desc.Preview.InfoCardSpriteName);
        }

        public void ShowSprite(string spriteName)
        {
            // With no sprite assigned the call does nothing; otherwise the sprite is activated
            // before its name is set, so a hidden sprite reappears.
            if (sprite != null)
            {
                NGUITools.SetActive(sprite.gameObject, true);
                sprite.UpdateSpriteName(spriteName);
            }
        }
    }
}
