/*
 * Drives a brightness value and a color tint on per-renderer copies of the materials. Each Update
 * first advances any running color blend, then combines three brightness sources (a one-frame
 * highlight, a looping sine wave whose speed comes from the frequency list, and a single parabolic
 * flash from PlayOnce or a hit) and writes the result to every material. Freeze, rage, burn-out
 * and the warning pulse change color only through LerpColor. The materials array is filled in
 * Start, so SetOverbright and SetColor depend on it having run.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class MaterialEffect : MonoBehaviour
{
	private const string overbrightProp = "_Overbright";
	private const string colorProp = "_Color";
	private const float HitDuration = 0.2f;
	private const float loopMinOverbright = -0.5f;
	private const float loopMaxOverbright = 1f;
	private const float oneFrameMaxOverbright = 0.5f;
	private const float highlightedFreq = 6f;
	private const float selectedFreq = 12f;

	public Renderer[] Renderers;
	[SerializeField] private HitDesc hitDesc;

	public const float LerpColorDuration = 1f;
	private static readonly Color FreezeColor = new Color(0.8f, 0.8f, 1.3f);
	private static readonly Color RageColor = new Color(1.2f, 0.3f, 0.3f);
	private static readonly Color BurnOutColor = new Color(1f, 0.5f, 0f, 1f);
	private static readonly Color DefaultColor = Color.white;

	private Material[] materials;
	private bool oncePlaying;
	private float onceOverbright;
	private float loopTime;
	private float prevOverbright;
	private bool highlightOneFrame;
	private bool freeze;
	private bool rage;
	private bool warningPulse;
	private int warningPulseIndex;
	/// <summary>
	/// Active loop speeds; Remove drops a single matching entry, so a value added twice stays
	/// active until it is removed twice.
	/// </summary>
	private List<float> frequencies = new List<float>();

	private bool lerpColor;
	private float startLerpColor;
	private Color color;
	private Color fromColor;
	private Color toColor;
	#region Frequencies

	public void OnHighlightOneFrame()
	{
		highlightOneFrame = true;
	}

	private void OnHighlighted(bool highlighted)
	{
		if (highlighted)
		{
			frequencies.Add(highlightedFreq);
		}
		else
		{
			frequencies.Remove(highlightedFreq);
		}
	}

	private void OnSelected(bool selected)
	{
		if (selected)
		{
			frequencies.Add(selectedFreq);
		}
		else
		{
			frequencies.Remove(selectedFreq);
		}
	}

	/// <summary>
	/// Resetting the index makes each new pulse start with RageColor; turning the pulse off blends
	/// back to the default color.
	/// </summary>
	private void OnWarningPulse(bool pulse)
	{
		warningPulse = pulse;
		warningPulseIndex = 0;

		if (pulse)
		{
			Singleton<Sound>.Instance.Play("sfx_world_defeat_warning");
		}
		else
		{
			LerpColor(DefaultColor);
		}
	}

	public void AddLoopFreqency(float value)
	{
		frequencies.Add(value);
	}

	public void RemoveLoopFreqency(float value)
	{
		frequencies.Remove(value);
	}

	#endregion
	#region Overbrights

	private void UpdateOverBright()
	{
		// The loop value alone can be negative, down to -0.5; while a flash is active, the largest
		// of the three values wins.
		if (onceOverbright > 0f || oneFrameOverbright > 0f)
		{
			overbright = Mathf.Max(oneFrameOverbright, loopOverbright);
			overbright = Mathf.Max(overbright, onceOverbright);
		}
		else
		{
			overbright = loopOverbright;
		}
	}

	private void UpdateOneFrameOverBright()
	{
		if (highlightOneFrame)
		{
			highlightOneFrame = false;
			oneFrameOverbright = oneFrameMaxOverbright;
		}
		else
		{
			oneFrameOverbright = 0f;
		}
	}

	private void UpdateLoopOverBright()
	{
		if (frequencies.Count > 0)
		{
			var freq = CollectionExtension.FindMax(frequencies);
			loopTime += Time.deltaTime * freq;
			// Maps the sine from its 0..1 range into -0.5..1; the phase shift keeps the start near
			// zero: at loopTime 0, sin(-0.349) is about -0.342, giving 0.329 of the range, about
			// -0.007.
			loopOverbright = loopMinOverbright + (Mathf.Sin(loopTime - 0.349f) / 2f + 0.5f) * (loopMaxOverbright - loopMinOverbright);
		}
		else
		{
			loopTime = 0f;
			loopOverbright = 0f;
		}
	}

	/// <summary>
	/// Alternates RageColor and DefaultColor, starting each lerp only after the previous one ends,
	/// so one red-and-back cycle takes 2 seconds; rage, freeze or any loop frequency suspends it
	/// and resets the index.
	/// </summary>
	private void UpdateWarningPulse()
	{
		if (!rage && !freeze && frequencies.Count == 0)
		{
			if (!lerpColor)
			{
				if (warningPulseIndex % 2 == 0)
				{
					LerpColor(RageColor);
				}
				else
				{
					LerpColor(DefaultColor);
				}
				warningPulseIndex++;
			}
		}
		else
		{
			warningPulseIndex = 0;
		}
	}

	/// <summary>
	/// A request made while a flash is running is dropped, not queued; OnHit likewise plays no
	/// sound in that case.
	/// </summary>
	public void PlayOnce(float duration)
	{
		if (!oncePlaying)
		{
			StartCoroutine(DoPlayOnce(duration));
		}
	}

	private void OnHit(HitArgs args)
	{
		if (!oncePlaying)
		{
			PlayHitSounds(args);
			StartCoroutine(DoPlayOnce(HitDuration));
		}
	}

	private void PlayHitSounds(HitArgs args)
	{
		if (hitDesc != null)
		{
			hitDesc.PlaySound(args);
		}
	}

	private IEnumerator DoPlayOnce(float duration)
	{
		oncePlaying = true;
		var time = 0f;
		while (time < duration)
		{
			// Parabola that is 0 at the start and end and 1 halfway: with duration 0.2 and time
			// 0.05, -4*(0.25-0.5)^2+1 gives 0.75.
			onceOverbright = -4f * Mathf.Pow(time / duration - 0.5f, 2f) + 1f;
			time += Time.deltaTime;
			yield return null;
		}
		onceOverbright = 0f;
		oncePlaying = false;
	}

	#endregion
	#region Builtin

	private float oneFrameOverbright;
	private float loopOverbright;
	private float overbright;

	private void Reset()
	{
		Renderers = GetComponentsInChildren<Renderer>();
	}

	private void Start()
	{
		color = fromColor = toColor = DefaultColor;
		startLerpColor = -1f;
		
		if (hitDesc == null)
		{
			hitDesc = Constants.Instance.DefaultHitDesc;
		}

		materials = new Material[Renderers.Length];

		for (var i = 0; i < Renderers.Length; i++)
		{
			// Renderer.material gives each renderer its own instance, so tints here leave shared
			// materials untouched; OnDestroy releases these copies.
			materials[i] = Renderers[i].material;
		}

		Renderers = null;
	}

	public void Update()
	{
		UpdateColor();
		UpdateOneFrameOverBright();
		UpdateLoopOverBright();
		UpdateOverBright();
		SetOverbright(overbright);

		if (warningPulse)
		{
			UpdateWarningPulse();
		}
	}

	private void UpdateColor()
	{
		if (lerpColor)
		{
			if (Time.time < startLerpColor + LerpColorDuration)
			{
				// Fraction of the lerp elapsed: a blend started at time 10 is 25% of the way at
				// 10.25.
				SetColor(Color.Lerp(fromColor, toColor, (Time.time - startLerpColor) / LerpColorDuration));
			}
			else
			{
				lerpColor = false;
				SetColor(toColor);
			}
		}
	}

	private void OnDestroy()
	{
		if (materials == null)
		{
			return;
		}

		for (var i = 0; i < materials.Length; i++)
		{
			var mat = materials[i];
			if (mat)
			{
				PoolService.Destroy(mat);
			}
		}
	}
	#endregion

	#region Cached Material Effects

	private void SetOverbright(float value)
	{
		if (prevOverbright == value)
		{
			return;
		}

		prevOverbright = value;
		for (var i = 0; i < materials.Length; i++)
		{
			var mat = materials[i];
			if (mat)
			{
				mat.SetFloat(overbrightProp, value);
			}
		}
	}

	private void LerpColor(Color fromColor, Color toColor)
	{
		this.fromColor = fromColor;
		this.toColor = toColor;
		startLerpColor = Time.time;
		lerpColor = true;
	}

	/// <summary>
	/// Blends from the current color, so interrupting a running lerp continues from the shade shown
	/// at that moment.
	/// </summary>
	private void LerpColor(Color toColor)
	{
		LerpColor(color, toColor);
	}

	private void SetColor(Color value)
	{
		color = value;
		for (var i = 0; i < materials.Length; i++)
		{
			var mat = materials[i];
			if (mat)
			{
				mat.SetColor(colorProp, value);
			}
		}
	}

	public void OnFreezeBegin()
	{
		LerpColor(FreezeColor);
		freeze = true;
	}

	/// <summary>
	/// Freeze color takes precedence over rage: ending freeze falls back to rage if it is still on,
	/// and rage changes are not shown while frozen.
	/// </summary>
	public void OnFreezeEnd()
	{
		freeze = false;
		if (rage)
		{
			LerpColor(RageColor);
		}
		else
		{
			LerpColor(DefaultColor);
		}
	}

	public void OnRageBegin()
	{
		rage = true;
		if (!freeze)
		{
			LerpColor(RageColor);
		}
	}

	public void OnRageEnd()
	{
		rage = false;
		if (!freeze)
		{
			LerpColor(DefaultColor);
		}
	}

	public void OnBurnOut()
	{
		// Fades from orange to Color.clear, whose alpha is zero.
		LerpColor(BurnOutColor, Color.clear);
	}

	/// <summary>
	/// Clears matching slots so this component no longer writes to or destroys that material.
	/// </summary>
	public void DetachMaterial(Material material)
	{
		for (var i = 0; i < materials.Length; i++)
		{
			if (materials[i] == material)
			{
				materials[i] = null;
			}
		}
	}

	#endregion

	public class Flag
	{
		public bool Value;
	}
}
