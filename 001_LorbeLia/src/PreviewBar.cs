/*
 * Serializable data for a preview bar: a label, a left label, a fill amount and a show flag, of
 * which only the show flag has no setter.
 */
using System;
using UnityEngine;

[Serializable]
public class PreviewBar
{
	[SerializeField] private string label;
	[SerializeField] private float fillAmount;
	[SerializeField] private string leftLabel;
	[SerializeField] private bool isShow;

	public string LeftLabel { get { return leftLabel; } set { leftLabel = value; } }
	public float FillAmount { get { return fillAmount; } set { fillAmount = value; } }
	public string Label { get { return label; } set { label = value; } }
	public bool IsShow { get { return isShow; } }
}
