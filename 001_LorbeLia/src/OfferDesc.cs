/*
 * Serialized shop offer settings: type, time limit, the stage it becomes available at and a view
 * cap. Runtime state comes from GameProgress through OfferData, which IsValid and ToString read
 * each time.
 */
using System;
using TrollsModel;
using UnityEngine;

[Serializable]
public class OfferDesc : Desc
{
	[SerializeField]
	private OfferType type;

	[SerializeField]
	private TimeLimit timeLimit;

	[SerializeField]
	private StageDesc offerAvailableStage;

	/// <summary>
	/// A negative cap, as with the default -1, makes IsValid true for an offer that is not
	/// deactivated.
	/// </summary>
	[SerializeField]
	private int maxViewCount = -1;

	/// <summary>
	/// Looked up again on every access and may be null for an offer with no stored data.
	/// </summary>
	public OfferData OfferData
	{
		get { return GameProgress.Instance.FindOffer(this); }
	}

	public OfferType Type
	{
		get { return type; }
		set { type = value; }
	}

	public int MaxViewCount
	{
		get { return maxViewCount; }
		set { maxViewCount = value; }
	}

	public TimeLimit TimeLimit
	{
		get { return timeLimit; }
		set { timeLimit = value; }
	}

	public TimeSpan Duration
	{
		get { return TimeLimit.TimeSpan; }
	}

	public int DurationInSeconds
	{
		// E.g. 1 hour, 2 minutes and 3 seconds give 3600 + 120 + 3 = 3723.
		get { return timeLimit.Hours * 3600 + TimeLimit.Minutes*60 + TimeLimit.Seconds; }
	}

	public StageDesc OfferAvailableStage
	{
		get
		{
			return offerAvailableStage;
		}
	}

	public virtual bool IsValid
	{
		get
		{
			OfferData data = OfferData;
			// && binds tighter than ||, so this reads (not deactivated and no cap) or not (data
			// exists and ViewCount exceeds the cap). E.g. cap 3 gives true at ViewCount 3 and
			// false at ViewCount 4.
			return !Deactivated  && MaxViewCount < 0 || !(data != null && data.ViewCount > MaxViewCount);
		}
	}

	public override string ToString()
	{
		OfferData data = OfferData;
		return string.Format("{0} (IsValid {1}, MaxViewCount: {2}, ViewCount: {3})", Name, IsValid, MaxViewCount, data != null ? data.ViewCount : 0);
	}
}
