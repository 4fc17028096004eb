/*
 * Collectible on the field. Initialize records the model's rest offset and creation time and
 * starts Pop. Unless SnapToGrid, Pop throws the pickable in a random ground direction for
 * PickableBounceCount ballistic arcs, lifting Model above the moving Position. WaitForDestroy then
 * removes it after Desc.Lifetime. PickUp hands the effect to the PickableEntity component, which
 * can refuse. On success the pickable is dropped from PickableService, Effect is spawned and Audio
 * played.
 */
using System.Collections;
using UnityEngine;
using System;

public class Pickable : Entity
{
	public GameObject Effect;

	[Audio]
	[SerializeField]
	private string spawnAudio = null;

	[Audio]
	public string Audio;

	public Transform Model;

	public bool SnapToGrid
	{
		get { return snapToGrid; }
		set { snapToGrid = value; }
	}

	public bool IsMovable
	{
		get { return isMovable; }
		set { isMovable = value; }
	}

	public float AppearingDuration = 1.0f;
	public float DisappearingDuration = 1.0f;

	/// <summary>
	/// Created at time 10 with AutoPickupDelay 2, it becomes ready from time 12, if Desc.AutoPickup
	/// is set.
	/// </summary>
	public bool ReadyForAutoPickup
	{
		get { return Desc.AutoPickup && Stage.Instance.Time >= creationTime + Constants.Instance.AutoPickupDelay; }
	}

	[NonSerialized]
	private bool picked;

	[SerializeField]
	private PickableEntity entity;
	[SerializeField]
	private bool snapToGrid;
	[SerializeField]
	private bool isZChangeableAfterStart;

	[SerializeField]
	private bool isMovable = true;

	/// <summary>
	/// dir, sin and cos are chosen once in Pop and shared by every bounce arc.
	/// </summary>
	private Vector2 dir;

	private float sin;
	private float cos;

	private Vector3 initLocalPos;

	private float creationTime;

	new public PickableDesc Desc
	{
		get { return base.Desc as PickableDesc; }
	}

	public bool Picked
	{
		get { return picked; }
		private set { picked = value; }
	}

	public float DisappearingFreq = 8.0f;

	protected override float GetZ(int gridX, int gridY)
	{
		return entity != null ? entity.GetZ(gridX, gridY) : ZSorter.GetFrontZ();
	}

	public void Initialize()
	{
		ChangableZ = isZChangeableAfterStart;

		// Captured before any flight, because FreeFlight offsets Model from this rest position.
		initLocalPos = Model.localPosition;

		StartPausableCoroutine(Pop());
		
		creationTime = Stage.Instance.Time;
		Picked = false;
	}

	private IEnumerator Pop()
	{
		// Unity's default SendMessage needs some component on this object to handle PlayOnce.
		SendMessage("PlayOnce", AppearingDuration);

		if (!SnapToGrid)
		{
			dir = UnityEngine.Random.insideUnitCircle.normalized;

			float speed = UnityEngine.Random.Range(Constants.Instance.PickableSpeedMin, Constants.Instance.PickableSpeedMax);
			float angle = UnityEngine.Random.Range(Constants.Instance.PickableAngleMin, Constants.Instance.PickableAngleMax);

			// angle is the launch elevation in degrees. Cos scales ground speed and sin scales
			// vertical speed.
			sin = Mathf.Sin(angle * Mathf.Deg2Rad);
			cos = Mathf.Cos(angle * Mathf.Deg2Rad);

			for (int i = 0; i < Constants.Instance.PickableBounceCount; i++)
			{
				yield return StartPausableCoroutine(FreeFlight(speed));
				// Speed 4 with loss 0.25 over 3 bounces gives arcs at 4, 3 and 2.25.
				speed *= 1 - Constants.Instance.PickableBounceSpeedLoss;
			}
		}

		StartPausableCoroutine(WaitForDestroy());
	}

	private IEnumerator FreeFlight(float speed)
	{
		// Time of flight 2·v·sinθ/g with g 9.81. Speed 4 at 30° gives about 0.41 s and a peak
		// height of about 0.2.
		float fullTime = 2 * speed * sin / 9.81f;
		float t = 0;

		while (t < fullTime)
		{
			// Goes through the Position setter every frame, so tile callbacks and depth updates
			// run during flight.
			Position += speed * cos * dir * deltaTime;

			float height = speed * sin * t - 9.81f * t * t / 2;
			Model.localPosition = initLocalPos + Vector3.up * height;

			var minPos = Stage.Instance.Field.MinPosition + new Vector2(1, 0);
			var maxPos = Stage.Instance.Field.MaxPosition;

			// The y walls are checked first, so when both axes leave the field in one frame the x
			// wall is reflected on a later frame.
			if (Position.y < minPos.y || Position.y > maxPos.y)
			{
				dir = new Vector2(dir.x, -dir.y);
                Position = new Vector2(Position.x, Mathf.Clamp(Position.y, minPos.y, maxPos.y));
            }
			else if (Position.x < minPos.x || Position.x > maxPos.x)
			{
				dir = new Vector2(-dir.x, dir.y);
                Position = new Vector2(Mathf.Clamp(Position.x, minPos.x, maxPos.x), Position.y);
            }

            t += deltaTime;

			yield return null;
		}

		// Puts the model back on the ground, since the loop exits before height reaches zero.
		Model.localPosition = initLocalPos;
	}

	public virtual bool PickUp()
	{
		if (entity != null)
		{
			// Amount 10, Variance 0.5 and a random 0.6 give 10 × 0.7 = 7. The cast truncates, and
			// a Variance above 1 can yield 0.
			int entityAmount = (int)(Desc.Amount * Mathf.Clamp01(1 - Desc.Variance * UnityEngine.Random.value));

			if (entity.OnPickup(this, entityAmount))
			{
				Picked = true;
				PickableService.Instance.RemovePickable(this);

				if (Effect)
				{
					PoolService.Instantiate(Effect, Position, Quaternion.identity);
				}

				Sound.Instance.Play(Audio);
				return true;
			}
		}

		return false;
	}

	private IEnumerator WaitForDestroy()
	{
		// if lifetime == 0 -> lifetime == infinity
		if (Desc.Lifetime <= 0)
		{
			yield break;
		}

		// Lifetime 10 with DisappearingDuration 1 speeds the loop at 9 s and removes the pickable
		// at 10 s.
		yield return WaitForSeconds(Desc.Lifetime - DisappearingDuration);

		SendMessage("AddLoopFreqency", DisappearingFreq);

		yield return WaitForSeconds(DisappearingDuration);

		Stage.Instance.Registry.Remove(this);
	}

	public void OnDestroy()
	{
		// if pickable is added to pool
		Log.Error("Pool", ErrorCode.POOLED_OBJECT_WAS_DESTROYED, "Pooled object was destroyed", "Pickable", this);
	}
}
