/*
 * Pulses the _TintColor alpha of the listed renderers. Start picks one random interval and one
 * random peak alpha. Each update then fades from 0 up to that peak, or from the peak back down,
 * over the interval, and flips direction whenever time passes it. The interval and peak are not
 * picked again, so every cycle repeats the same timing and brightness.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class GodRayAnimation : PausableBehaviour
{
	private const string TintColor = "_TintColor";

	[SerializeField]
	[RequiredField]
	private List<Renderer> targetRenders;

	[SerializeField]
	private Vector2 intervalRange = new Vector2(3f, 6f);

	[SerializeField]
	private Vector2 maxAlphaRange = new Vector2(0.2f, 0.35f);

	[SerializeField]
	private Color tintColor = default(Color);

	private Color initColor;

	private float interval;
	private float targetAlpha;
	private float time;
	private bool fadingOut;
	private Color color;

	/// <summary>
	/// Reset is called by the Unity editor and fills the list with all child renderers and the
	/// default ranges.
	/// </summary>
	public void Reset()
	{
		this.targetRenders = GetComponentsInChildren<Renderer>().ToList();
		this.intervalRange = new Vector2(3f, 6f);
		this.maxAlphaRange = new Vector2(0.2f, 0.35f);
	}

	public void SetColor(Color color)
	{
		for (int i = 0; i < this.targetRenders.Count; i++)
		{
			Renderer render = this.targetRenders[i];
			// Reading render.material gives each renderer its own copy of the material.
			render.material.SetColor(TintColor, color);
		}
	}

	public void Start()
	{
		this.initColor = this.tintColor;
		this.initColor.a = 0;
		this.SetColor(this.initColor);

		this.interval = Random.Range(this.intervalRange.x, this.intervalRange.y);
		this.targetAlpha = Random.Range(this.maxAlphaRange.x, this.maxAlphaRange.y);
		this.time = 0;
	}

	private void FadeIn()
	{
		this.color = this.initColor;
		// For example, with targetAlpha 0.3, interval 4 and time 2, alpha is 0.15.
		this.color.a = Mathf.Lerp(0f, this.targetAlpha, this.time / this.interval);
		this.SetColor(this.color);
	}

	private void FadeOut()
	{
		this.color = this.initColor;
		this.color.a = Mathf.Lerp(this.targetAlpha, 0f, this.time / this.interval);
		this.SetColor(this.color);
	}

	protected override void PausableUpdate()
	{
		if (this.fadingOut)
			this.FadeOut();
		else
			this.FadeIn();

		this.time += Time.deltaTime;
		if (this.time > this.interval)
		{
			this.time = 0;
			this.fadingOut = !this.fadingOut;
		}
	}
}
