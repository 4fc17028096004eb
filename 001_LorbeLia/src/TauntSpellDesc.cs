/*
 * Ability description holding three increase values, whose Logic property returns
 * typeof(TauntSpell).
 */
using System;
using UnityEngine;

[Serializable]
public class TauntSpellDesc : AbilityDesc
{
	public float UnitSpeedIncrease;
	public float WaveSpeedIncrease;
	public float ScoreIncrease;
	
	public override Type Logic
	{
		get { return typeof (TauntSpell); }
	}
}
