/*
 * Singleton purchase panel: Show stores the shop item through Desc and turns the panel's FSM on. A
 * failed, cancelled or successful purchase closes the panel again.
 */
using UnityEngine;
using System;

public class BuyPanel : Singleton<BuyPanel>
{
	public System.Action ClosedEvent;

	public FSM BuyFSM;

	public UILabel TitleLabel;
	public UILabel DescriptionLabel;
	public UnitPreview UnitPreview;

	ShopItemDesc desc;

	public ShopItemDesc Desc {
		get {
			return desc;
		}
		set {
			desc = value;
			UpdateLayout();
		}
	}





	/********************************************************************
	* Instance Methods
	 *******************************************************************/

	public void Show(ShopItemDesc desc) {
		// Desc is set before the FSM goes On, so the layout refresh runs before the panel is
		// shown.
		this.Desc = desc;
		BuyFSM.Go("On");
	}





	/********************************************************************
	 * Event Handlers
	 *******************************************************************/

	void OnEnable() {
	}

	void OnDisable() {
	}

	void OnPurchaseFailed(string obj) {
		Close();
	}

	void OnPurchaseCancelled(string obj) {
		Close();
	}

	void OnPurchaseSuccessful(ShopItemDesc obj) {
        Close();
	}

	void Close() {
		BuyFSM.Go("Off");

        // ClosedEvent fires after the FSM switch, and only when it has a subscriber.
        if (ClosedEvent != null)
        {
            ClosedEvent();
        }
	}

	void OnBuyClick() {}





	/********************************************************************
	 * Instance Methods
	 *******************************************************************/

	void UpdateLayout() {}
}
