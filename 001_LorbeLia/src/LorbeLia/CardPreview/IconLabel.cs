/*
 * Groups an icon sprite and a text label under one parent, so a card corner can show a symbol with
 * a value and be shown or hidden as one unit.
 */
using System;
using UnityEngine;

namespace LorbeLia.CardPreview
{
    [Serializable]
    public class IconLabel
    {
        [SerializeField]
        private GameObject parent;

        [SerializeField]
        private UISprite icon;

        [SerializeField]
        private UILabel label;

        public GameObject Parent
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
            }
        }

        public UISprite Icon
        {
            get
            {
                return icon;
            }
            set
            {
                icon = value;
            }
        }

        public UILabel Label
        {
            get
            {
                return label;
            }
            set
            {
                label = value;
            }
        }

        public void UpdateLayout(string spriteName, string text)
        {
            // Goes through the Icon and Label properties, so references swapped in through their
            // setters are the ones updated.
            Icon.UpdateSpriteName(spriteName);
            Label.text = text;
        }

        public void UpdateLayout(string spriteName, float count)
        {
            // Formats the number with "{0}" in the current culture: 3f shows "3" and 2.5f shows
            // "2.5".
            UpdateLayout(spriteName, string.Format("{0}", count));
        }

        public void SetActive(bool toggle)
        {
            // Only the parent is toggled; the icon and label hide and show with it.
            NGUITools.SetActive(parent, toggle);
        }
    }
}
