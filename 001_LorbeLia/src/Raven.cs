/*
 * Drives a raven's visuals through coroutines: MoveToPoint flies it in a straight line at a given
 * speed while facing the direction of travel, then restores its standing facing, and HoverOver
 * switches it to the hover renderer and waits.
 */
using System.Collections;
using UnityEngine;

public class Raven : PausableBehaviour
{
	private const float changeFacingThreshold = 0.1f;

	public Facing PrefabFacing;
	public Facing StandFacing;
	public Transform Shadow;
	public Renderer Fly;
	public Renderer Hover;

	private void SetFacing(Facing facing)
	{
		// Mirrors with a negative x scale whenever the wanted facing differs from the prefab's
		// drawn facing.
		Transform.localScale = facing == PrefabFacing ? Vector3.one : new Vector3(-1f, 1f, 1f);
	}

	public override void Awake()
	{
		base.Awake();
		SetFacing(StandFacing);
		SetFlyState();
	}

	private void Start()
	{
		TransformHelper.SetZ(Transform, ZSorter.GetFrontZ());
		TransformHelper.SetZ(Shadow, ZSorter.GetShadowZ());
	}

	private void SetFlyState()
	{
		Fly.enabled = true;
		Hover.enabled = false;
	}

	private void SetHoverState()
	{
		Fly.enabled = false;
		Hover.enabled = true;
	}

	public IEnumerator MoveToPoint(Vector2 toPoint, float speed)
	{
		SetFlyState();

		Vector2 fromPoint = (Vector2) Transform.position;
		// Example: 3 units at speed 2 takes 1.5 s.
		float moveTime = (toPoint - fromPoint).magnitude / speed;

		// Moves that are nearly vertical keep the current facing rather than flipping.
		if (Mathf.Abs(fromPoint.x - toPoint.x) > changeFacingThreshold)
		{
			Facing moveFacing;
			if (fromPoint.x < toPoint.x)
			{
				moveFacing = Facing.Right;
			}
			else
			{
				moveFacing = Facing.Left;
			}
			
			SetFacing(moveFacing);
		}

		float time = 0f;
		while (time < moveTime)
		{
			float t = time / moveTime;
			TransformHelper.SetXY(Transform, Vector2.Lerp(fromPoint, toPoint, t));
			time += deltaTime;
			yield return null;
		}

		// The loop stops before t reaches 1, so the raven is snapped onto the exact target.
		TransformHelper.SetXY(transform, toPoint);

		SetFacing(StandFacing);
	}

	public IEnumerator HoverOver(float seconds)
	{
		SetHoverState();
		// Hover stays on after the wait; only MoveToPoint switches back to flying.
		yield return WaitForSeconds(seconds);
	}
}
