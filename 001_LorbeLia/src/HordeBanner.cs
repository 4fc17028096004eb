/*
 * Writes the given title into the horde banner's label and keeps no other state.
 */
using System;
using UnityEngine;

[Serializable]
public class HordeBanner : ContentPanel
{
	[SerializeField]
	private UILabel titleLabel;
	public UILabel Title
	{
		get
		{
			return this.titleLabel;
		}
	}
	public void UpdateLayout(string title)
	{
		this.Title.text = title;
	}
}
