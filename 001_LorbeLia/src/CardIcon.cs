using System;
using UnityEngine;

/// <summary>
/// An icon shown beside a card in its detail view.
/// </summary>
[Serializable]
public class CardIcon
{
	[SerializeField, SpriteNameField] private string spriteName;

	public string SpriteName
	{
		get { return spriteName; }
	}
}
