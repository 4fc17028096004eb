using System;
using UnityEngine;

/// <summary>
/// The sounds something makes when hit, by kind of damage; kinds without a sound of their own play
/// the physical one.
/// </summary>
[Serializable]
public class HitDesc : Desc
{
	[Audio] public string Physical;
	[Audio] public string Electricity;
	[Audio] public string Fire;
	[Audio] public string Lava;
	[Audio] public string Poison;

	public void PlaySound(HitArgs args)
	{
		string sound;
		switch (args.DamageType)
		{
			case DamageMask.Electricity:
				sound = Electricity;
				break;
			case DamageMask.Fire:
				sound = Fire;
				break;
			case DamageMask.Lava:
				sound = Lava;
				break;
			case DamageMask.Poison:
				sound = Poison;
				break;
			default:
				sound = null;
				break;
		}
		Singleton<Sound>.Instance.Play(string.IsNullOrEmpty(sound) ? Physical : sound);
	}
}
