using UnityEngine;

/// <summary>
/// The base for ability visuals. Every phase hook is a no-op, and subclasses override only the
/// phases they need.
/// </summary>
public class Visual : PausableCoroutineBehaviour
{
	/// <summary>Tag of parsing visual object from related animation clip.</summary>
	public string Tag;

	/// <summary>These are for each animator phases.</summary>
	public virtual void DoCast(Ability ability)
	{

	}

	/// <summary>These are for each animator phases.</summary>
	public virtual void DoAction(Ability ability)
	{

	}

	/// <summary>These are for each animator phases.</summary>
	public virtual void DoFinish(Ability ability)
	{

	}

	/// <summary>These are for each animator phases.</summary>
	public virtual void DoCooldown(Ability ability)
	{

	}

	/// <summary>These are for each animator phases.</summary>
	public virtual void DoInterrupt(Ability ability)
	{

	}

	/// <summary>
	/// OnCaster plays the effect where it is set up. InTargetGrid plays it at the world position of
	/// the target grid cell.
	/// </summary>
	public void Play(Effect effect, PlayEffectMode mode, AbilityArgs args)
	{
		switch (mode)
		{
		case PlayEffectMode.OnCaster:
			{
				effect.Play();
				break;
			}
		case PlayEffectMode.InTargetGrid:
			{
				var p = PausableSingleton<Stage>.Instance.Field.ToWorld(args.Grid);
				effect.Play(p);
				break;
			}
		}
	}

	public enum PlayEffectMode
	{
		OnCaster,
		InTargetGrid,
	}
}
