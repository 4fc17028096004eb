using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The details of a card: its info text and the icons of its preview.
/// </summary>
public class CardDetailPanel : MonoBehaviour
{
	[SerializeField] private UILabel info;
	[SerializeField] private List<GameObject> icons;

	public void UpdateLayout(CardDesc desc)
	{
		info.text = desc.InfoLoc;
		UpdateIcons(desc, icons);
	}

	/// <summary>
	/// Shows one icon object for each icon of the card's preview, and hides the rest.
	/// </summary>
	public static void UpdateIcons(CardDesc desc, List<GameObject> iconObjects)
	{
		List<CardIcon> cardIcons = desc.Preview != null ? desc.Preview.CardIcons : null;
		for (int i = 0; i < iconObjects.Count; i++)
		{
			bool active = cardIcons != null && i < cardIcons.Count;
			NGUITools.SetActive(iconObjects[i], active);
			if (active)
			{
				iconObjects[i].GetComponent<UISprite>().spriteName = cardIcons[i].SpriteName;
			}
		}
	}
}
