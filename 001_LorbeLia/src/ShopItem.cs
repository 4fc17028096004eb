/*
 * Drives one shop entry. It keeps the ShopItemDesc being shown, hands it to a ShopItemGUI for
 * drawing and highlighting, and marks it as viewed in ShopInventory on enable. A click is routed
 * by item type to a video ad, a Facebook connect or a purchase. A purchase reports back through
 * ShopInventory's static events, which fire OnPurchase when the reported item matches this entry's
 * desc.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LorbeLia;

public class ShopItem : MonoBehaviour {

    [SerializeField] private UIDragScrollView dragPanelContents;
    [SerializeField] private ShopItemGUI shop;
    [SerializeField] private GameObject content;

    [SerializeField][Audio]private string flipAudio;
    [SerializeField] private float swapTweenDuration = 0.14f;

    // Signals
    public List<EventDelegate> OnPurchase = new List<EventDelegate>();

    // Properties
    public GameObject Content
    {
        get { return content; }
        set { content = value; }
    }

	public UIDragScrollView DragPanelContents
	{
		get { return dragPanelContents; }
		set { dragPanelContents = value; }
	}

    /// <summary>
    /// Stays null until a desc is passed to UpdateLayout, and OnClick reads Desc.Type without a
    /// null check, so a desc must be set before the entry is clicked.
    /// </summary>
    public ShopItemDesc Desc
    {
        get;
        set;
    }

    public bool DisableHighlightOnDisable
    {
        get;
        set;
    }

    public ShopItemTab ShopItemTab
    {
        get;
        set;
    }

    public void OnEnable()
    {
        if (Desc != null)
        {
            Singleton<ShopInventory>.Instance.MarkShopItemsAsViewed(Desc);
        }
    }

    /// <summary>
    /// A sale card shows its sale item instead of its regular one, and a null card leaves the
    /// layout as it is.
    /// </summary>
    public void UpdateLayout(CardDesc desc)
    {
        if (desc != null)
        {
            if (desc.IsSale)
            {
                UpdateLayout(desc.ShopItemSale);
            }
            else
            {
                UpdateLayout(desc.ShopItem);
            }
        }
    }

    public void UpdateLayout(ShopItemDesc desc)
    {
        // Passing the same desc again skips the rebuild, so call UpdateLayout() directly to redraw
        // after the desc's contents change.
        if (Desc == desc)
        {
            return;
        }

        Desc = desc;

        UpdateLayout();
    }

    public void OnLocalize()
    {
        UpdateLayout();
    }

    public void UpdateLayout()
    {
        shop.UpdateLayout(Desc);
    }

    public void ToggleHighlight(bool toggle, bool disableHighlightOnDisable)
    {
        DisableHighlightOnDisable = disableHighlightOnDisable;
        shop.ToggleHighlight(toggle);
    }

    public void Flip(EventDelegate del)
    {
        // X scale goes to 0.001 while Y stays at 1, so the content narrows to almost nothing, as
        // if seen edge-on.
        var tween = TweenScale.Begin(Content, swapTweenDuration, new Vector3(0.001f, 1, 1));
        tween.method = UITweener.Method.EaseIn;
        tween.ignoreTimeScale = false;

        if (del != null)
        {
            tween.SetOnFinished(del);
        }

        Singleton<Sound>.Instance.Play(flipAudio);
    }

    public void OnClick()
    {
        if (Desc.Type == ItemType.Ads)
        {
            OnClickAds();
        }
        else if (Desc.Type == ItemType.Facebook)
        {
            OnClickFacebook();
        }
        else
        {
            OnClickShop();
        }
    }

    private void OnClickFacebook()
    {
        // Connect reward available
        if (Singleton<FacebookService>.Instance.IsConnectRewardAvailable())
        {
            Analytics.LogEvent("FacebookConnect", "Source", this.name);
            // A successful connect grants the reward while one is available and otherwise removes
            // this item from the shop. Both branches log the same event and share the failure
            // popup.
            Singleton<FacebookService>.Instance.Connect(ReceiveConnectReward, Singleton<PopupService>.Instance.ShowConnectFailed);
        }
        else
        {
            Analytics.LogEvent("FacebookConnect", "Source", this.name);
            Singleton<FacebookService>.Instance.Connect(RemoveShopItem, Singleton<PopupService>.Instance.ShowConnectFailed);
        }
    }

    private void ReceiveConnectReward()
    {
        Singleton<FacebookService>.Instance.ReceiveConnectReward();
    }

    private void RemoveShopItem()
    {
        Singleton<ShopInventory>.Instance.RemoveShopItem(Desc);
    }

    private void OnClickShop()
    {
        // Removing the handler before adding it keeps exactly one subscription, so repeated clicks
        // do not run the handler several times.
        ShopInventory.ShopItemBought -= ShopItemBought;
        ShopInventory.ShopItemBought += ShopItemBought;

        ShopInventory.ShopItemRestored -= ShopItemBought;
        ShopInventory.ShopItemRestored += ShopItemBought;

        Singleton<ShopInventory>.Instance.PurchaseShopItem(Desc);
    }

    private static void OnClickAds()
    {
        // Add gold for watching Ad (Flurry will track also)
        if (Singleton<AdService>.HasInstance() &&
           Singleton<AdService>.Instance.IsAdsEnabled &&
           Singleton<AdService>.Instance.FirstAvailableVideoAdNetwork() != null)
        {
            // Reached only when the ad service exists, ads are enabled and a video network is
            // available; the location is passed as the enum's name.
            Singleton<AdService>.Instance.ShowVideoAd(AdLocation.ShopVideoIncentivized.ToString(), true);
        }
        else
        {
            Singleton<PopupService>.Instance.ShowAlertDismiss("No ads available", "Please try again later");
        }
    }

    // Signals
    private void ShopItemBought(ShopItemDesc shopItemDesc)
    {
        // The events are static and report every shop item, so only a matching desc fires
        // OnPurchase. Both handlers are removed after the first event of either kind, whichever
        // item it names.
        if (shopItemDesc == Desc) 
        {
            EventDelegate.Execute(OnPurchase);
        }

        ShopInventory.ShopItemBought -= ShopItemBought;
        ShopInventory.ShopItemRestored -= ShopItemBought;
    }

	public void OnDisable()
	{
        if (DisableHighlightOnDisable)
        {
            ToggleHighlight(false, false);
        }
	}

    public void SetActive(bool isActive)
    {
        NGUITools.SetActive(content, isActive);
    }

}
