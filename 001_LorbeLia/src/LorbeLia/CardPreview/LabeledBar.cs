/*
 * Groups a left label, a fill-bar sprite and a label on the bar under one parent, fills all three
 * in one call, and shows or hides them together.
 */
using System;
using UnityEngine;

namespace LorbeLia.CardPreview
{
    [Serializable]
    public class LabeledBar
    {
        [SerializeField]
        private GameObject parent;

        [SerializeField]
        private UILabel barLabel;

        [SerializeField]
        private UISprite barSprite;

        [SerializeField]
        private UILabel leftLabel;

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

        public UILabel LeftLabel
        {
            get
            {
                return leftLabel;
            }
            set
            {
                leftLabel = value;
            }
        }

        public UISprite BarSprite
        {
            get
            {
                return barSprite;
            }
            set
            {
                barSprite = value;
            }
        }

        public UILabel BarLabel
        {
            get
            {
                return barLabel;
            }
            set
            {
                barLabel = value;
            }
        }

        /// <summary>
        /// The label text goes to the left, description goes on the bar, and barFill becomes the
        /// sprite's fillAmount, where 0 is empty and 1 full: 0.25 fills a quarter of the bar.
        /// </summary>
        public void UpdateLayout(string label, float barFill, string description)
        {
            LeftLabel.text = label;
            BarSprite.fillAmount = barFill;
            BarLabel.text = description;
        }

        public void SetActive(bool toggle)
        {
            // Toggles the shared parent only, so all three parts appear or vanish together.
            NGUITools.SetActive(parent, toggle);
        }
    }
}
