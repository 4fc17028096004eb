/*
 * Base AI for trolls. It sets up a special ability from the unit's description, can swap it for
 * another ability and back, and casts it at a given grid cell.
 */
using UnityEngine;

public class TrollAI : AI {

	#region    Private
	private Ability swappedSpecialAbility;
	private Ability specialAbility;
	#endregion
	
	#region    Constructor
	public TrollAI () {
	}
	#endregion

	#region    Public
	public Troll Unit {
		get {
			return (Troll)base.Unit;
		}
	}

	public Ability SpecialAbility {
		get {
			return specialAbility;
		}
	}

	/// <summary>
	/// False while stunned, while abilities are disabled, for the TrollMiner kind, or when no
	/// special ability is set.
	/// </summary>
	public bool IsSpecialAbilityReady {
		get {
			if (Unit.Stunned) {
				return false;
			}
			if (AbilityDisabled) {
				return false;
			}
			if (Unit.Desc == TrollRegistry.TrollMiner) {
				return false;
			}
			return specialAbility != null && specialAbility.IsReady;
		}
	}

	public bool SpecialAbilityCanFireOnSelf {
		get {
			return specialAbility != null && specialAbility.CanFireOnSelf;
		}
	}

	protected override void Start () {
		base.Start();
		// base.Start runs first, then the special ability is built from the description if it has
		// one.
		if (Unit.Desc.SpecialAbility) {
			specialAbility = InitAbility(Unit.Desc.SpecialAbility);
		}
	}

	/// <summary>
	/// A non-null desc reuses an ability already present under its tag, or creates and adds one,
	/// keeping the current special ability to restore; passing null restores it.
	/// </summary>
	public void SwapSpecialAbility (AbilityDesc newAbilityDesc) {
		if (newAbilityDesc != null) {
			Ability ability = GetAbility(newAbilityDesc.Tag);
			if (!ability) {
				ability = InitAbility(newAbilityDesc);
				AddAbility(ability);
			}
			swappedSpecialAbility = specialAbility;
			specialAbility = ability;
		} else {
			specialAbility = swappedSpecialAbility;
			swappedSpecialAbility = null;
		}
	}


	public void OnAbility(Grid grid) {
		if (AbilityDisabled) {
			return;
		}

		// The args carry both the target cell and the mouse's world position, and the cast happens
		// only if the ability is ready and valid for them.
		AbilityArgs args = new AbilityArgs() { Grid = grid, Position = Layout.Instance.MouseToWorld() };

		if (specialAbility != null && specialAbility.IsReady && specialAbility.IsValid(args)) {
			Cast(specialAbility, args);
		}
	}
	#endregion
}
