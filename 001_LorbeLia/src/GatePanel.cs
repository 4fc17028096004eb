/*
 * Fills a gate panel with a localized title, description and image, plus two unlock options: one
 * paid with stars and one with gold. UpdateLayout sets Current, which the description helpers and
 * unlock handlers all read, so it must run first. Opening marks the gate open, turns the splash
 * state machine off and records the opening in GameProgress. Buying gold redraws the panel.
 */
using UnityEngine;
using System.Globalization;

[System.Serializable]
public class GatePanelButton
{
	[SerializeField] private UILabel descriptionLabel;
	[SerializeField] private IntLabel costLabel;

	public void UpdateLayout(string description, int cost)
	{
		descriptionLabel.text = description;
		costLabel.Value = cost;
	}
}

public class GatePanel : Singleton<GatePanel>
{
	[SerializeField] private UILabel titleLabel;
	[SerializeField] private UILabel descriptionLabel;
	[SerializeField] private LoadJpegTexture image;
	[SerializeField] private UILabel bubbleLabel;
	[SerializeField] private GatePanelButton starButton;
	[SerializeField] private GatePanelButton goldButton;
	[SerializeField] private GateDesc gateDesc;

	public GateDesc Current { get; set; }
	
	public void Start()
	{
		if (Application.loadedLevelName == "Gate")
		{
			UpdateLayout(gateDesc);
		}

		// Removing before adding keeps this instance subscribed to the static event at most once.
		ShopInventory.GoldBought -= InstanceOnGoldBought;
		ShopInventory.GoldBought += InstanceOnGoldBought;
	}
	
	public void UpdateLayout(GateDesc desc)
	{
		Current = desc;

		titleLabel.text = ("Gate." + Current.Name + ".Title").Get();
		descriptionLabel.text = ("Gate." + Current.Name + ".Description").Get();
		image.ResourcePath = "GateTextures/" + Current.Sprite;
		bubbleLabel.text = ("Gate." + Current.Name + ".Bubble").Get();
		
		starButton.UpdateLayout(StarButtonDescription(), Current.StarCost);
		goldButton.UpdateLayout(GoldButtonDescription(), Current.GoldCost);		
	}

	private string StarButtonDescription()
	{
		// StarsRequired 0 uses the gate's own enabled text, 1 uses the singular message, and 5
		// uses the plural message with [#Count] replaced by 5.
		if (Current.StarsRequired == 0)
			return ("Gate." + Current.Name + ".StarCost.Enabled").Get();
		
		if (Current.StarsRequired == 1)
			return "Earn one more star to unlock".Get();
		
		return "Earn X more stars to unlock".Get().Replace("[#Count]", Current.StarsRequired.ToString(CultureInfo.InvariantCulture));
	}

	private string GoldButtonDescription()
	{
		if (Current.HasEnoughGold)
			return ("Gate." + Current.Name + ".GoldCost.Enabled").Get();
		
		return ("Gate." + Current.Name + ".GoldCost.Disabled").Get().Replace("[#Count]", Current.StarsRequired.ToString(CultureInfo.InvariantCulture));
	}

	private void Open()
	{
		Current.Open();

		Singleton<MainGUIFSM>.Instance.SplashFSM.Go("Off");
		
		Singleton<GameProgress>.Instance.OpenGate(Current);
	}
	
	public void OnStarUnlock()
	{
		if (Current == null)
		{
			return;
		}
		if (Current.HasEnoughStars)
			Open();
	}
	
	public void OnGoldUnlock()
	{
		if (Current == null)
		{
			return;
		}

		if (Current.HasEnoughGold)
		{
			// GoldCost is subtracted before opening; without enough gold, the shop's riches tab
			// opens instead.
			Singleton<GameProgress>.Instance.Gold.UpdateValueAndApparentDelta(-Current.GoldCost, false);
			
			Open();
		}
		else
		{
			Singleton<ShopInventory>.Instance.SelectRichesTab(this);
		}
	}

	private void InstanceOnGoldBought(int i)
	{
		if (Current != null)
		{
			UpdateLayout(Current);
		}		
	}
}
