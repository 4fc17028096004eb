/*
 * Every frame, forces each listed clip on the Animation component to its speed and weight. A zero
 * speed freezes the clip at Frame, counted at 30 per second, so frame 45 is 1.5 s.
 */
using System;
using UnityEngine;

public class DebugAnimation : MonoBehaviour
{
	public Action[] Actions;

	private void Update()
	{
		foreach (Action action in Actions)
		{
			AnimationState state = GetComponent<Animation>()[action.Clip.name];
			state.enabled = true;
			state.speed = action.Speed;
			state.weight = action.Weight;
			if (Mathf.Approximately(action.Speed, 0f))
			{
				state.time = (float)action.Frame/30f;
			}
		}
	}
	
	[Serializable]
	public class Action
	{
		public AnimationClip Clip;
		
		public int Frame;
		
		public float Speed = 1f;
		
		public float Weight = 1f;
	}
}
