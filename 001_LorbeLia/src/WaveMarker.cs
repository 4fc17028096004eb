/*
 * Marks one wave on a timeline, with start, end and pre-start times. It shows a "started" sprite
 * once PreStarted is called and hides that sprite on start, enable and disable so a pooled marker
 * comes back clean. Ended returns it to the pool only when it is the marker named.
 */
using UnityEngine;

public class WaveMarker : MonoBehaviour
{
	[SerializeField]
	private GameObject startedSprite;
	[SerializeField]
	private GameObject waveMarkerPrefab;
	[SerializeField]
	private TweenAlpha alphaTween;
	
	/// <summary>
	/// The pre-start time is StartTime minus a global offset. For example, a start of 30 and an
	/// offset of 5 give 25.
	/// </summary>
	public float PreStartTime
	{
		get { return StartTime - Constants.Instance.WaveMarkerTimeOffset; }
	}
	
	public float StartTime { get; set; }
	public float EndTime { get; set; }
	public bool IsStarted { get; set; }
	public bool IsEnded { get; set; }
	public bool IsPreStarted { get; set; }
	
	public void Start()
	{
		DisableStartedSprite();
	}
	
	public void OnEnable()
	{
		DisableStartedSprite();
	}
	
	/// <summary>
	/// Rewinding the alpha tween when the marker is disabled means a marker reused from the pool
	/// fades in from the beginning.
	/// </summary>
	public void OnDisable()
	{
		alphaTween.ResetToBeginning();
		DisableStartedSprite();
	}
	
	public void DisableStartedSprite()
	{
		NGUITools.SetActive(startedSprite, false);
	}

	/// <summary>
	/// The argument is compared with this marker, so the same call can go to every marker and only
	/// the one that ended is returned to the pool.
	/// </summary>
	public void Ended(WaveMarker endedMarker)
	{
		if (endedMarker == this)
		{
			PoolService.Put(waveMarkerPrefab, gameObject);
		}
	}
	
	public void PreStarted()
	{
		NGUITools.SetActive(startedSprite, true);
	}
}
