/*
 * Shows one card as a front or a back in a preview panel. A card that is in the deck, or that can
 * be bought while the shop is unlocked, gets a front with its title, top-corner stat icons, a
 * background chosen by its flags, a character sprite, info text and a new or sale tag; any other
 * card, or no card, shows the back. The public UpdateLayout overloads all lead into the private
 * two-flag overload, which fills the front through UpdateFront. Flip, HalfWaySwap and Finished
 * form a two-part scale animation: squash to edge-on, refresh and expand, then reset, re-anchor
 * and play sparkles. A GameProgress subscription refreshes only the tag when the shown card is
 * marked as viewed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LorbeLia.CardPreview
{
    public class CardPreviewPanel : MonoBehaviour
    {
        [SerializeField]
        private GameObject toggle;

        [SerializeField]
        private GameObject front;

        [SerializeField]
        private UISprite frontSprite;

        [SerializeField]
        private GameObject back;

        [SerializeField]
        private UISprite backSprite;

        [SerializeField]
        private UILabel title;

        [SerializeField]
        private IconLabel topLeftIconLabel;

        [SerializeField]
        private IconLabel topRightIconLabel;

        [SerializeField]
        private SpriteCharacterGUI spriteCharacterGUI;

        [SerializeField]
        private List<GameObject> cardIcons;

        [SerializeField]
        private UILabel info;

        [SerializeField]
        private UISprite background;

        [SerializeField]
        private ParticleSystem sparkles;

        [SerializeField]
        private UIDragScrollView dragScrollView;

        [SerializeField]
        private GameObject newContent;

        [SerializeField]
        private UILabel redLabel;

        [SerializeField]
        private GameObject infoIcon;

        [SerializeField]
        [Audio]
        private string flipAudio;

        [SerializeField]
        [Audio]
        private string sparklesAudio;

        /// <summary>
        /// Default sprite names, which the inspector can override; the cooldown icon serves both
        /// troll recharge times and spell cooldowns.
        /// </summary>
        [SerializeField]
        [SpriteNameField]
        private string cooldownIcon = "consumable_elixir";

        [SerializeField]
        [SpriteNameField]
        private string goldIcon = "gold_icon";

        [SerializeField]
        [SpriteNameField]
        private string foodIcon = "foodIcon";

        [SerializeField]
        private List<UIRect> rectContents;

        /// <summary>
        /// Searched in list order, and the first entry whose IsFlag accepts the card's flags
        /// supplies the background sprite.
        /// </summary>
        [SerializeField]
        private List<CardPreviewBackground> backgrounds;

        /// <summary>
        /// Runtime-only switch that can suppress the new and sale tag; it starts as true.
        /// </summary>
        [NonSerialized]
        private bool canBeNew = true;

        /// <summary>
        /// The toggle object is what SetActive shows or hides and what the flip tweens scale.
        /// </summary>
        public GameObject Content
        {
            get
            {
                return toggle;
            }
        }

        public bool CanBeNew
        {
            get
            {
                return canBeNew;
            }
            set
            {
                canBeNew = value;
            }
        }

        public UIDragScrollView DragPanelContents
        {
            get
            {
                return dragScrollView;
            }
            set
            {
                dragScrollView = value;
            }
        }

        /// <summary>
        /// Length in seconds of each half of the flip, so a full flip and swap takes about twice
        /// this.
        /// </summary>
        [SerializeField]
        private float swapTweenDuration = 0.14f;

        /// <summary>
        /// Set only through the UpdateLayout overloads, which store the card before laying it out.
        /// </summary>
        public CardDesc Current { get; private set; }

        public void SetActive(bool isToggled)
        {
            NGUITools.SetActive(toggle, isToggled);
        }

        public bool IsToggled
        {
            get
            {
                return toggle.activeSelf;
            }
        }

        public bool IsTrollopedia { get; set; }

        public bool IsPickup { get; set; }

        public bool IsNew 
        { 
            get 
            { 
                // Pickup mode suppresses both the new and the sale state, even for cards that have
                // them.
                return Current != null && Current.IsNew && !IsPickup;
            } 
        }

        public bool IsSale
        {
            get
            {
                return Current != null && Current.IsSale && !IsPickup;
            }
        }

        public void Start()
        {
            // Removing before adding keeps a single subscription if Start runs more than once.
            GameProgress.CardViewedChanged -= GameProgressOnCardViewedChanged;
            GameProgress.CardViewedChanged += GameProgressOnCardViewedChanged;
        }

        private void OnDestroy()
        {
            GameProgress.CardViewedChanged -= GameProgressOnCardViewedChanged;
        }

        public void OnLocalize()
        {
            // Re-fills the localized texts after a language change, but only once a card has been
            // set.
            if (Current != null)
            {
                UpdateLayout();                
            }
        }

        private void GameProgressOnCardViewedChanged(string s)
        {
            // The event carries a card name, which is matched against the shown card to decide
            // whether the tag needs updating.
            if (Current != null && Current.Name == s)
            {
                UpdateNewTag();
            }
        }

        private void UpdateNewTag()
        {
            // The tag shows for new or sale cards only while canBeNew is true; when a card is
            // both, the label says Sale.
            NGUITools.SetActive(newContent, (IsNew || IsSale) && canBeNew);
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

        public void UpdateLayout()
        {
            UpdateLayout(Current);
        }

        public void UpdateLayout(CardDesc desc)
        {
            Current = desc;

            // A card counts as unlocked when the deck contains it, and as buyable only when it can
            // be bought and the shop is unlocked.
            UpdateLayout(Singleton<Deck>.Instance.Contains(Current),
                         Current != null && Current.CanBeBought && Singleton<GameProgress>.Instance.ShopUnlocked);
        }

        public void UpdateLayout(CardDesc desc, bool isUnlocked, bool canBeBought)
        {
            Current = desc;

            UpdateLayout(isUnlocked, canBeBought);
        }

        private void UpdateLayout(bool isUnlocked, bool canBeBought)
        {
            // With no card the back is always shown, whatever the flags say.
            var showFront = Current != null && (isUnlocked || canBeBought);

            NGUITools.SetActive(front, showFront);
            NGUITools.SetActive(back, !showFront);

            if (showFront)
            {
                // Only the front carries card data, so nothing is filled in when the back is
                // shown.
                UpdateFront();
            }
        }

        private void UpdateFront()
        {
            title.text = Current.TitleLoc;

            UpdateTopLeftIconLabel(topLeftIconLabel, Current);
            UpdateTopRightIconLabel(topRightIconLabel, Current);

            if (background != null)
            {
                // If no background matches, an error is logged and the previous sprite stays in
                // place.
                var infoBackground = backgrounds.Find(backround => backround.IsFlag(Current.Flags));
                if (infoBackground != null)
                {
                    background.spriteName = infoBackground.Sprite;
                }
                else
                {
                    Log.Error("Shop", ErrorCode.SpriteNotFound, "Could not find background for " + Current.Flags, Current);
                }
            }

            spriteCharacterGUI.ShowSprite(Current);

            CardDetailPanel.UpdateIcons(Current, cardIcons);

            info.text = Current.InfoLoc;
            
            UpdateNewTag();

            // The info icon appears only in Trollopedia mode, and only when the card has an info
            // view.
            NGUITools.SetActive(infoIcon, IsTrollopedia && Current.Preview.HasInfoView);
        }

        /// <summary>
        /// A troll takes precedence over a spell. Both use the cooldown icon, showing the troll's
        /// recharge time or the spell's cooldown; with neither, the corner is hidden.
        /// </summary>
        private void UpdateTopLeftIconLabel(IconLabel icon, CardDesc desc)
        {
            var troll = desc.Troll;
            if (troll != null)
            {
                icon.UpdateLayout(cooldownIcon, troll.RechargeTime);
                icon.SetActive(true);
                return;
            }

            var spell = desc.Spell;
            if (spell != null)
            {
                icon.UpdateLayout(cooldownIcon, spell.Cooldown);
                icon.SetActive(true);
                return;
            }

            icon.SetActive(false);
        }

        private void UpdateTopRightIconLabel(IconLabel icon, CardDesc desc)
        {
            var troll = desc.Troll;
            if (troll != null)
            {
                // With several food costs only the first one is shown, followed by "+": costs {3,
                // 5} show "3+", while a single cost of 3 shows "3".
                if (troll.FoodCosts.Length > 1)
                {
                    icon.UpdateLayout(foodIcon, troll.GetFoodCost(0) + "+");
                }
                else
                {
                    icon.UpdateLayout(foodIcon, troll.GetFoodCost(0));
                }

                icon.SetActive(true);
                return;
            }

            var viking = desc.Viking;
            if (viking != null)
            {
                // Vikings never show a top-right value.
                icon.SetActive(false);
                return;
            }

            var ability = desc.Spell;
            if (ability != null)
            {
                // A spell with a gold cost of zero or less hides the corner, so free spells show
                // no gold icon.
                var hasCost = ability.GoldCost > 0;
                icon.SetActive(hasCost);
                if (hasCost)
                {
                    icon.UpdateLayout(goldIcon, ability.GoldCost);
                }
                return;
            }

            icon.SetActive(false);                        
        }

        public void OnPickupClick()
        {
            // Clicks act only in pickup mode.
            if (IsPickup)
            {
                Singleton<CardPickup>.Instance.OnClickCardPreview();
            }
        }

        public void OnInfoClick()
        {
            // Uses the same front-or-back rule as the layout, so details open only for a card
            // whose front would be visible.
            var isUnlocked = ShowFront(Singleton<Deck>.Instance.Contains(Current));

            if (isUnlocked)
            {
                OpenDetailedView(Current);
            }
        }

        private void OpenDetailedView(CardDesc current)
        {           
            // Marks the card as viewed first, then opens the detailed view only if a Trollopedia
            // panel exists.
            ViewCard();

            if (Singleton<TrollopediaPanel>.HasInstance())
            {
                Singleton<TrollopediaPanel>.Instance.OpenDetailedView(current);                
            }
        }

        public void Flip(EventDelegate del)
        {
            // Resets the scale so every flip starts from full width.
            Content.transform.localScale = Vector3.one;

            // Shrinks the x scale to almost zero so the card turns edge-on. EaseIn speeds up
            // toward that point, and ignoreTimeScale keeps the tween running while the game is
            // paused.
            var tween = TweenScale.Begin(Content, swapTweenDuration, new Vector3(0.001f, 1, 1));
            tween.ignoreTimeScale = true;
            tween.method = UITweener.Method.EaseIn;
            if (del != null) { tween.SetOnFinished(del); }

            Singleton<Sound>.Instance.Play(flipAudio);
        }

        public void HalfWaySwap(EventDelegate del)
        {
            UpdateLayout(Current, true);

            // Starts almost edge-on and grows back to full width with EaseOut, mirroring Flip
            // after the layout has been refreshed.
            Content.transform.localScale = new Vector3(0.01f, 1, 1);
            var tween = TweenScale.Begin(Content, swapTweenDuration, Vector3.one);
            tween.ignoreTimeScale = true;
            tween.method = UITweener.Method.EaseOut;
            if (del != null) { tween.SetOnFinished(del); }
        }

        public void Finished()
        {
            // Transform and position are reset before the anchors are refreshed, so the anchors
            // work from the settled layout.
            Content.transform.localScale = Vector3.one;
            Content.transform.localPosition = Vector3.zero;

            UpdateAnchors();

            PlaySparkles();
        }

        private void UpdateAnchors()
        {
            for (var i = 0; i < rectContents.Count; i++)
            {
                var rect = rectContents[i];
                rect.UpdateAnchors();
            }
        }

        public void PlaySparkles()
        {
            Singleton<Sound>.Instance.Play(sparklesAudio);
            sparkles.Play();
        }

        public void ViewCard()
        {
            // Only cards that count as new are reported as viewed; in pickup mode none are.
            if (IsNew)
            {
                Singleton<GameProgress>.Instance.ViewCard(Current, true);
            }
        }

        public bool ShowFront(bool isUnlocked)
        {
            // Applies the same rule as UpdateLayout, but a missing GameProgress counts as not
            // buyable.
            var canBeBought = Current != null && Current.CanBeBought && Singleton<GameProgress>.HasInstance() && Singleton<GameProgress>.Instance.ShopUnlocked;
            return isUnlocked || canBeBought;
        }
    }
}
