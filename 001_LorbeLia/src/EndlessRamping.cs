/*
 * Serializable ramp entries that map a round number to a float or Vector2 amount. Each GetAmount
 * reads a list sorted by ascending Round and returns the amount of the last entry already reached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EndlessRamping {
	[SerializeField]
	private int round;
	public int Round { get { return round; } set { round = value; } }

	public float Amount;
	/// <summary>
	/// Scans in order and stops at the first entry whose Round exceeds round, so the array must be
	/// sorted ascending. For entries (0, 0.1), (5, 0.2) and (10, 0.3), round 7 gives 0.2. An empty
	/// array, or a round below the first entry, gives 0.
	/// </summary>
	public static float GetAmount(int round, EndlessRamping[] ramping) {
		float amount = 0f;
		for(int i = 0; i < ramping.Length; i++) {
			EndlessRamping vr = ramping[i];
			if(vr.Round <= round) {
				amount = vr.Amount;
			} else {
				break;
			}
		}
		return amount;
	}
}

// ramping for a vector
[Serializable]
public class EndlessVectorRamping {
	[SerializeField]
	private int round;
	public int Round { get { return round; } set { round = value; } }

	public Vector2 Amount;
	/// <summary>
	/// Same walk as the float version; returns Vector2.zero when no entry is reached.
	/// </summary>
	public static Vector2 GetAmount(int round, List<EndlessVectorRamping> ramping) {
		Vector2 amount = Vector2.zero;
		for(int i = 0; i < ramping.Count; i++) {
			EndlessVectorRamping vr = ramping[i];
			if(vr.Round <= round) {
				amount = vr.Amount;
			} else {
				break;
			}
		}
		return amount;
	}
}
