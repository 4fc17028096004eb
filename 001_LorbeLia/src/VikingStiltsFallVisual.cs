using UnityEngine;
using System.Collections;

/// <summary>
/// Playing falling to the Body from the view of the sky.
/// </summary>
public class VikingStiltsFallVisual : ActionVisual
{
	/// <summary>
	/// The optional moving object.
	/// </summary>
	public Transform Body;

	/// <summary>
	/// Frame of the falling animation. The height of head through the actual time is interpolated from the duration and animation speed. But it's for stilts as well.
	/// </summary>
	public int LandFrame;

	/// <summary>
	/// Current offset
	/// </summary>
	float offset;

	public override void DoCast(Ability ability)
	{
		base.DoCast(ability);

		var reincarnate = (ReincarnateAbility)ability;
		var offset = reincarnate.Desc.Offsets[reincarnate.Args.Index].x;
		// Landing time is the charge-up scaled by LandFrame / ActionFrame. For example, 1 s
		// charge-up with 15 of 30 frames gives 0.5 s.
		var time = reincarnate.Desc.ChargeUp * ((float)LandFrame / ActionFrame);

		StartPausableCoroutine(Fall(offset, time));
	}

	IEnumerator Fall(float offset, float time)
	{
		var t = 0f;

		// Lerp clamps t, so once t passes 1 the offset stays at the full value.
		while(true)
		{
			this.offset = Mathf.Lerp(0, offset, t);

			t += deltaTime / time;

			yield return null;
		}
	}

	void LateUpdate()
	{
		// Applied in LateUpdate, after animation has placed the body each frame.
		if (Body != null && Mathf.Abs(offset) > 0)
		{
			var p = Body.position;
			p.x += offset;
			Body.position = p;
		}
	}
}
