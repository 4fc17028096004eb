/*
 * A DateTime value label whose Reset sets the default format to 12-hour hours, minutes and
 * seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class DateTimeLabel : ValueLabel<DateTime>
{
	public override void Reset()
	{
		base.Reset();
		Format = "{0:hh:mm:ss}";
	}
}
