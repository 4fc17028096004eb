/*
 * Makes a broken piece fall off a unit. The piece is unparented, flung up and sideways under
 * gravity while spinning, and faded out at the end. HideOnStart stays hidden until the drop, and
 * HideOnDrop is hidden when the drop begins.
 */
using System.Collections;
using UnityEngine;

public class DropDamagedPart : PausableBehaviour
{
	public Renderer HideOnStart;
	public Renderer HideOnDrop;

	private Vector2 velocity;
	private float rotationSpeed = 110.0f;
	private const float gravity = -8.0f;
	private const float Length = 0.6f;
	private const float FadeLength = 0.2f;

	public override void Awake()
	{
		base.Awake();
		if (HideOnStart)
		{
			HideOnStart.enabled = false;
		}
	}

	private void OnDropPart(Unit unit)
	{
		if (unit != null)
		{
			var materialEffect = unit.GetComponent<MaterialEffect>();
			Renderer renderer = GetComponent<Renderer>();
			materialEffect.DetachMaterial(renderer.material);
		}
		StartPausableCoroutine(DoDrop());
	}

	private IEnumerator DoDrop()
	{
		if (HideOnStart)
		{
			HideOnStart.enabled = true;
		}
		if (HideOnDrop)
		{
			HideOnDrop.enabled = false;
		}
		velocity = new Vector2(Random.Range(0.6f, 0.8f), Random.Range(1.4f, 1.6f));
		rotationSpeed = Random.Range(90.0f, 120.0f);

		var fade = GameObject.AddComponent<FadeInOut>();
		fade.FadingLength = FadeLength;
		// The delay of 0.4 plus the fade of 0.2 equals Length, so the fade finishes just as the
		// motion stops.
		fade.Delay = Length - FadeLength;

		// Unparenting keeps the falling piece from following the unit's movement.
		Transform.parent = null;

		float time = 0;
		while (time < Length)
		{
			// With an upward start of about 1.5 and gravity -8, the piece rises for roughly 0.19 s
			// and then falls.
			velocity += new Vector2(0, gravity)*Time.deltaTime;
			Transform.position += (Vector3) (velocity*Time.deltaTime);
			Transform.Rotate(new Vector3(0, 0, rotationSpeed*Time.deltaTime));

			time += Time.deltaTime;

			yield return null;
		}
	}
}
