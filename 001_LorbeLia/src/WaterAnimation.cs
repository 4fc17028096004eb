/*
 * Sways the object left and right around its starting local position along a sine curve, with
 * OffsetScale as the amplitude, TimeScale as the rate and Phase as a shift.
 */
using UnityEngine;

class WaterAnimation : MonoBehaviour
{
	private float time;
	private Vector3 startPos;

	public float OffsetScale = 1f;
	public float TimeScale = 1f;
	public float Phase;

	public void Start()
	{
		this.time = 0;
		this.startPos = this.transform.localPosition;
	}

	public void Update()
	{
		this.time += Time.deltaTime;

		// Resetting to the start position before Translate keeps the offset from adding up over
		// frames.
		this.transform.localPosition = startPos;
		var horizonOffset = Mathf.Sin(Phase + time * TimeScale);

		this.transform.Translate(horizonOffset * OffsetScale, 0, 0);
	}
}
