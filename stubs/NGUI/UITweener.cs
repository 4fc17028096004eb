// Stand-in for the UI library: the base of the tweens, which move a value from 'from' to 'to' over frames.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
		BounceOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	/// <summary>When set, the tween runs on real time, so a paused game does not stop it.</summary>
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private float mFactor;
	private bool mForward = true;
	private float mDelayLeft = -1f;
	private float mRealTime;

	protected virtual void OnEnable()
	{
		mRealTime = Time.realtimeSinceStartup;
	}

	/// <summary>How far the tween is, from 0 (from) to 1 (to).</summary>
	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	/// <summary>Starts the tween on the object, or restarts the one already there, from its current value.</summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null) tween = go.AddComponent<T>();
		tween.mForward = true;
		tween.mFactor = 0f;
		tween.mDelayLeft = -1f;
		tween.duration = duration;
		tween.style = Style.Once;
		tween.method = Method.Linear;
		tween.delay = 0f;
		tween.onFinished.Clear();
		tween.enabled = true;
		return tween;
	}

	/// <summary>A tween of no duration ends at once.</summary>
	protected void FinishIfInstant()
	{
		if (duration > 0f) return;
		mFactor = 1f;
		Sample(1f, true);
		enabled = false;
	}

	public void Play(bool forward = true)
	{
		mForward = forward;
		mDelayLeft = -1f;
		enabled = true;
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	/// <summary>Back to where the current direction starts: 'from' forwards, 'to' in reverse.</summary>
	public void ResetToBeginning()
	{
		mFactor = mForward ? 0f : 1f;
		mDelayLeft = -1f;
		Sample(mFactor, false);
	}

	/// <summary>Makes the callback the only one run when the tween ends.</summary>
	public void SetOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Set(onFinished, del);
	}

	public void SetOnFinished(EventDelegate del)
	{
		onFinished.Clear();
		if (del != null) onFinished.Add(del);
	}

	/// <summary>Applies the value at the given factor, shaped by the method.</summary>
	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Ease(Mathf.Clamp01(factor)), isFinished);
	}

	private float Ease(float f)
	{
		const float pi = Mathf.PI;
		switch (method)
		{
			case Method.EaseIn: return 1f - Mathf.Cos(f * pi * 0.5f);
			case Method.EaseOut: return Mathf.Sin(f * pi * 0.5f);
			case Method.EaseInOut: return f - Mathf.Sin(f * 2f * pi) / (2f * pi);
			case Method.BounceIn: return 1f - Bounce(1f - f);
			case Method.BounceOut: return Bounce(f);
			default: return f;
		}
	}

	/// <summary>A ball dropped on the end value: it lands at 4/11 of the way in time and bounces three times more.</summary>
	private static float Bounce(float f)
	{
		const float a = 7.5625f;
		if (f < 1f / 2.75f) return a * f * f;
		if (f < 2f / 2.75f) { f -= 1.5f / 2.75f; return a * f * f + 0.75f; }
		if (f < 2.5f / 2.75f) { f -= 2.25f / 2.75f; return a * f * f + 0.9375f; }
		f -= 2.625f / 2.75f;
		return a * f * f + 0.984375f;
	}

	protected virtual void Update()
	{
		float real = NGUIMath.UnscaledDelta(ref mRealTime);
		float delta = ignoreTimeScale ? real : Time.deltaTime;
		if (mDelayLeft < 0f) mDelayLeft = delay;
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			if (mDelayLeft > 0f) return;
			delta = -mDelayLeft;
			mDelayLeft = 0f;
		}

		float step = duration > 0f ? delta / duration : 1f;
		mFactor += mForward ? step : -step;
		bool finished = false;
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
			else if (mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mForward = false; }
			else if (mFactor < 0f) { mFactor = -mFactor; mForward = true; }
			mFactor = Mathf.Clamp01(mFactor);
		}
		else if (mFactor >= 1f || mFactor <= 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			finished = true;
		}

		Sample(mFactor, finished);
		if (!finished) return;
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}
