using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tints the targeting pointer by whether it points at a valid target.
/// </summary>
public class Marker : MonoBehaviour
{
	[SerializeField] private List<SpriteRenderer> sprites;
	[SerializeField] private Color validColor = Color.white;
	[SerializeField] private Color invalidColor = Color.red;
	private bool validTarget = true;

	public bool ValidTarget
	{
		get { return validTarget; }
		set
		{
			validTarget = value;
			for (int i = 0; i < sprites.Count; i++)
			{
				sprites[i].color = value ? validColor : invalidColor;
			}
		}
	}
}
