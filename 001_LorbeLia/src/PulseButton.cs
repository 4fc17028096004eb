/*
 * Makes an object pulse in scale while enabled. It records the target's starting scale once, and
 * on each enable starts an eased ping-pong tween toward that scale multiplied by pulse. On
 * disable, it puts the tween back at the starting scale and stops it.
 */
using UnityEngine;

public class PulseButton : MonoBehaviour
{
	public Transform tweenTarget;

	public Vector3 pulse = new Vector3(1.1f, 1.1f, 1.1f);

	public float duration = 1f;

	private Vector3 localScale;

	private bool started;

	private void Start()
	{
		if (!this.started)
		{
			this.started = true;
			if (this.tweenTarget == null)
			{
				this.tweenTarget = base.transform;
			}
			this.localScale = this.tweenTarget.localScale;
		}
	}

	private void OnEnable()
	{
		if (base.enabled)
		{
			if (!this.started)
			{
				// OnEnable can run before Start, so the starting scale is captured here first.
				this.Start();
			}
			TweenScale tweenScale = TweenScale.Begin(this.tweenTarget.gameObject, this.duration, Vector3.Scale(this.localScale, this.pulse));
			tweenScale.method = UITweener.Method.EaseInOut;
			tweenScale.style = UITweener.Style.PingPong;
		}
	}

	private void OnDisable()
	{
		if (this.started && this.tweenTarget != null)
		{
			TweenScale component = this.tweenTarget.GetComponent<TweenScale>();
			if (component != null)
			{
				component.value = this.localScale;
				component.enabled = false;
			}
		}
	}
}
