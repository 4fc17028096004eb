/*
 * Each frame, picks a cry from the parent Troll's health. Above half health it plays Cry1 with its
 * effect and sound and stops Cry2; otherwise it does the reverse. current makes each switch happen
 * once per change instead of every frame. If the Troll or the PausableAnimation is missing, both
 * cries are stopped.
 */
using UnityEngine;

public class SwitchCry : MonoBehaviour
{
	public AnimationClip Cry1;
	[SerializeField][Audio] private string cry1Sound;

	public AnimationClip Cry2;
	[SerializeField][Audio] private string cry2Sound;
	
	public Effect Cry1Effect;
	public Effect Cry2Effect;

	private PausableAnimation pausableAnimation;
	private Troll troll;
	
	private AnimationClip current;
	
	public void Start()
	{
		troll = transform.parent.GetComponent<Troll>();
		pausableAnimation = GetComponent<PausableAnimation>();
	}
	
	public void Update()
	{
		if (troll == null || pausableAnimation == null)
		{
			StopCry(Cry1Effect, cry1Sound);
			StopCry(Cry2Effect, cry2Sound);
			return;
		}

		// Health of exactly 0.5 counts as the low-health Cry2.
		if (troll.HealthPercent > 0.5f)
		{
			if (current != Cry1)
			{
				current = Cry1;
				
				pausableAnimation.Play(Cry1);
				
				Cry1Effect.Play();
				Singleton<Sound>.Instance.Play(cry1Sound);
				Cry2Effect.Stop();
				Singleton<Sound>.Instance.Stop(cry2Sound);
			}
		}
		else
		{
			if (current != Cry2)
			{
				current = Cry2;

				pausableAnimation.Play(Cry2);

				Cry2Effect.Play();
				Singleton<Sound>.Instance.Play(cry2Sound);
				Cry1Effect.Stop();
				Singleton<Sound>.Instance.Stop(cry1Sound);
			}
		}
	}
	private void StopCry(Effect cry, string sound)
	{
		cry.Stop();

		// The sound stop is skipped when no Sound singleton exists.
		if (Singleton<Sound>.HasInstance())
		{
			Singleton<Sound>.Instance.Stop(sound);
		}
	}

	void OnDestroy()
	{
		StopCry(Cry1Effect, cry1Sound);
		StopCry(Cry2Effect, cry2Sound);
	}
}
