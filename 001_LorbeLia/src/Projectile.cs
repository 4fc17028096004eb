/*
 * A reusable ranged shot: Initialize clears the per-shot state and sets up the flight, and
 * PausableUpdate then moves it each frame, either in a straight line (dropping over the last
 * fallingDist of its range when Falling) or along a lobbed arc. Each update sweeps the span it
 * crossed, hits units in travel order up to its charge count, and applies splash. The shot ends on
 * reaching its charges, a boulder tile or its range, and OnEndAchieved then kills it, unless
 * Return is set. With Return it flies back past From before Kill hands it to Stage and raises
 * Destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Projectile : Entity
{
	private const float fallingDist = 2f;
	private const float fallingHeight = -1.5f;

	/// <summary>
	/// Shared counter that gives each instance its own sortOrder, which GetZ passes to ZSorter to
	/// separate projectiles on the same row.
	/// </summary>
	private static int gSortOrder;

	/// <summary>
	/// Each unit is hit at most once per shot, across frames and splash; Initialize clears this.
	/// </summary>
	private readonly HashSet<Unit> unitsHit = new HashSet<Unit>();
	private readonly List<Unit> enemies = new List<Unit>();
	private readonly List<Unit> targets = new List<Unit>();
	private readonly List<Unit> splashTargets = new List<Unit>();
	public Transform Model;
	public Vector2 From;
	public Vector2 To;
	public float MaxHeight;
	public float MoveTime;
	public Facing MoveFacing;
	public UnitSide EnemySide;
	public float Angle;
	public float Offset;
	public RangedAttackAbilityDesc AbilityDesc;
	public GameObject ImpactPrefab;
	public Action Destroyed;
	public Unit Attacker;
	public Chain Chain;

	private float attackerX;
	private Vector3 localPosition;
	private float time;
	private int hits;
	private float initY;
	private Grid initGrid;
	private bool endAchieved;
	private bool falling;
	private Vector2 initPosition;
	private Vector3 initModelPosition;
	private bool firstTimeHitTest;

	private int sortOrder;
	
	public ProjectileDesc Desc
	{
		get
		{
			return base.Desc as ProjectileDesc;
		}
	}

	public AttackAbility Ability { get; set; }

	public override void Awake()
	{
		base.Awake();
		// Assigned once in Awake, not in Initialize, so a reused instance keeps its sort slot.
		sortOrder = gSortOrder++;
		
		if (Model != null)
		{
			// The model's rest offset, captured once so Initialize can restore it after a lob or
			// fall moved the model, and reused as the impact particle offset.
			initModelPosition = Model.localPosition;
		}
	}

	public void Initialize()
	{
		unitsHit.Clear();
		enemies.Clear();
		targets.Clear();
		splashTargets.Clear();
		attackerX = 0f;
		localPosition = Vector3.zero;
		time = 0f;
		hits = 0;
		initY = 0f;
		endAchieved = false;
		falling = false;
		initPosition = Vector2.zero;
		
		if (Model)
			Model.localPosition = initModelPosition;
		
		firstTimeHitTest = true;

		// The spawn position is kept and x moves to the attacker's projectile point; the first hit
		// test sweeps from the spawn so units in between are not skipped.
		if (Attacker && Attacker.ProjectilePoint)
		{
			initPosition = Transform.position;
			Position = new Vector2(Attacker.ProjectilePoint.position.x, initPosition.y);
		}
		
		if (Attacker)
		{
			// Range is measured from half a unit ahead of the attacker: at x=3 facing right this
			// is 3.5, so a Range of 5 ends the shot past x=8.5.
			attackerX = Attacker.Facing == Facing.Right ? Attacker.Position.x + 0.5f : Attacker.Position.x - 0.5f;
		}
		
		initY = Position.y;
		initGrid = Grid;
		From = Transform.position;

		if (AbilityDesc.Lobbing)
		{
			float distance = (To - From).magnitude;
			// Example: distance 6 at Speed 4 gives 1.5 s, raised to LobbingMinTime if shorter.
			MoveTime = Mathf.Max(distance / Desc.Speed, Constants.Instance.LobbingMinTime);
			MaxHeight = Constants.Instance.LobbingHeight;
			if (Model)
			{
				localPosition = Model.localPosition;
			}
		}

		if (AbilityDesc.Falling)
		{
			if (Model)
			{
				localPosition = Model.localPosition;
				// The model starts MaxHeight above the shadow and descends by MaxHeight*t², so it
				// reaches shadow level when t hits 1, after travelling fallingDist at Speed.
				MaxHeight = Model.localPosition.y - Shadow.localPosition.y;
			}

			MoveTime = fallingDist / Desc.Speed;
		}

		if (Chain)
		{
			Chain.UpdateStartPoint();
		}
	}

	protected override float GetZ(int gridX, int gridY)
	{
		return ZSorter.GetZ(gridY, 1f, sortOrder);
	}
	
	protected override void PausableUpdate()
	{
		if(endAchieved && AbilityDesc.Return)
		{	
			// Return phase: it moves opposite to MoveFacing with no hit testing, and is killed
			// once it passes From.x.
			Position += Vector2Helper.Rotate(MoveFacing == Facing.Left ? Vector2.right : -Vector2.right, Angle) * Desc.Speed * Time.deltaTime;
			if (MoveFacing == Facing.Right && Position.x < From.x || MoveFacing == Facing.Left && Position.x > From.x)
			{
				Kill();
			}
			return;
		}

		Facing = MoveFacing;

		if (Mathf.Abs(Offset) > float.Epsilon)
		{
			// Eases y toward initY - Offset by a fraction of the remaining gap each frame.
			float y = Mathf.Lerp(Position.y, initY - Offset, Time.deltaTime * 2f);
			Position = new Vector2(Position.x, y);
		}

		float height = 0f;
		bool hitTestEnabled = true;
		if (!AbilityDesc.Lobbing)
		{
			Position += Vector2Helper.Rotate(MoveFacing == Facing.Left ? -Vector2.right : Vector2.right, Angle) * Desc.Speed * Time.deltaTime;
			if (falling)
			{
				float t = time / MoveTime;
				height = -MaxHeight * t * t;
				if (Model)
				{
					Model.localPosition = localPosition + Vector3.up * height;
				}
				time += Time.deltaTime;
			}
		}
		else
		{
			// The landing frame was hit-tested on the previous update; the shot ends now.
			if (time > MoveTime)
			{
				Kill();
				return;
			}
			float t = time / MoveTime;
			// Parabola that is 0 at t=0 and t=1 and peaks at MaxHeight at t=0.5; with MaxHeight 2
			// and t=0.25 it gives 1.5.
			height = 4f * MaxHeight * (t - t * t);
			if (Model)
			{
				Model.localPosition = localPosition + Vector3.up * height;
			}
			Position = Vector2.Lerp(From, To, t);

			// Units are only hit near the ground; with MaxHeight 2 that holds for t below about
			// 0.067 or above about 0.933.
			hitTestEnabled = height < 0.5f;
			
			time += Time.deltaTime;
		}
		
		if(!hitTestEnabled && !firstTimeHitTest)
			return;
		
		Range prevPositionRange = new Range(PrevPosition, Position);
		// Without a projectile point the first frame does no hit test at all, and testing starts
		// on the next update.
		if (firstTimeHitTest)
		{
			firstTimeHitTest = false;
			if(Attacker && Attacker.ProjectilePoint)
				prevPositionRange = new Range(initPosition, Position);
			else
				return;
		}
		
		Stage.Instance.Registry.GetEntities (enemies, this, prevPositionRange, null);
		
		// Orders hits along the direction of travel, so the nearest units on the path take the
		// limited charges first.
		enemies.Sort(SortUnitFacing);

		targets.Clear ();
		for (int i = 0; i < enemies.Count; i++)
		{
			targets.Add(enemies[i]);
			// Charges 0 means unlimited; otherwise only the remaining charges are taken, e.g.
			// Charges 3 with hits 1 allows 2. Units already hit still take a slot here.
			if (Desc.Charges != 0 && targets.Count >= Desc.Charges - hits)
			{
				break;
			}
		}
		
		int count = targets.Count;
		for(int i = 0; i < count; i++)
		{
			Unit target = targets[i];
			if (!unitsHit.Contains(target))
			{
				hits++;
				HitArgs e = new HitArgs(AttackType.Ranged, AbilityDesc, Attacker, Ability);
				target.Hit(e);
				unitsHit.Add(target);

				if (Desc.SplashWidth > 0f)
				{
					// Splash covers SplashWidth centred on the current position; splash hits reuse
					// the same HitArgs and do not add to hits.
					Range splashRange = new Range(Position - new Vector2(Desc.SplashWidth * 0.5f, 0f), Position + new Vector2(Desc.SplashWidth * 0.5f, 0f));
					Stage.Instance.Registry.GetEntities(splashTargets, this, splashRange, null);

					int splashTargetsCount = splashTargets.Count;
					for (int j = 0; j < splashTargetsCount; j++)
					{
						Unit splashTarget = splashTargets[j];
						if (!unitsHit.Contains(splashTarget))
						{
							splashTarget.Hit(e);
							unitsHit.Add(splashTarget);
						}
					}
				}

				Impact();
				if (Desc.Charges > 0 && hits >= Desc.Charges)
				{
					OnEndAchieved();
				}
			}
		}

		// Boulders stop only shots that neither pass through obstacles nor target air; a shot with
		// an offset is stopped only after it leaves its starting row.
		if (!Desc.PassThroughObstacle && (AbilityDesc.Vertical & Vertical.Air) == 0)
		{
			if (Stage.Instance.Field.Contains(Grid))
			{
				Tile tile = Stage.Instance.Registry.GetTile(Grid);
				if (tile.Property == TileProperty.Boulder && (Mathf.Abs(Offset) < float.Epsilon || Grid.y != initGrid.y))
				{
					ImpactBoulder();
					OnEndAchieved();
				}
			}
		}

		if (Mathf.Abs(Position.x - attackerX) > AbilityDesc.Range)
		{
			OnEndAchieved();
		}

		if (AbilityDesc.Falling)
		{
			// Falling starts within fallingDist of the range end, measured from From.x rather than
			// attackerX.
			if (Mathf.Abs(Position.x - From.x) > AbilityDesc.Range - fallingDist)
			{
				falling = true;
			}
		}
	}

	private int SortUnitFacing(Unit a, Unit b)
	{
		int direction = MoveFacing == Facing.Right ? 1 : -1;
		
		// Facing right sorts by ascending x; facing left, the sign flip sorts by descending x.
		return direction * a.Position.x.CompareTo(b.Position.x);
	}

	public bool IsUnitMatch(Unit unit)
	{
		// Rejects the attacker itself, units of the wrong side (None accepts any side),
		// knocked-back units, units outside the ability's vertical layers or classes, and units
		// the ability ignores.
		return unit != Attacker && (unit.Side == EnemySide || EnemySide == UnitSide.None) && !unit.KnockedBack && (AbilityDesc.Vertical & unit.Vertical) > 0 && (AbilityDesc.UnitClass & unit.Desc.Class) > 0 && !AbilityDesc.IsUnitIgnored(unit);
	}

	private void OnEndAchieved()
	{
		// Runs once; a Return shot stays alive and switches to the return branch in
		// PausableUpdate.
		if (endAchieved)
		{
			return;
		}
		endAchieved = true;

		if (!AbilityDesc.Return)
		{
			Kill();
		}
	}

	private void Kill()
	{
		// The projectile is handed to Stage before Destroyed listeners run.
		Stage.Instance.DestroyProjectile(this);

		if (Destroyed != null)
		{
			Destroyed();
		}
	}

	private void ImpactBoulder()
	{
		var particle = PoolService.Get<AutoPoolParticleSystem>(Constants.Instance.BoulderImpactPrefab);
		particle.Prefab = Constants.Instance.BoulderImpactPrefab;
		particle.transform.position = Transform.position + initModelPosition;
	}

	private void Impact()
	{
		if (ImpactPrefab != null)
		{
			var particle = PoolService.Get<AutoPoolParticleSystem>(ImpactPrefab, AssetHelper.GetGroup("Impact"));
			particle.Prefab = ImpactPrefab;
			particle.transform.position = Transform.position + initModelPosition;
		}
		else
		{
			Log.Error("Game", ErrorCode.EXCEPTION, this + " has null ImpactPrefab.", Name, GameObject);
		}
	}

	public void OnDestroy()
	{
		// Reports destruction of an instance as a pool error.
		Log.Error("Pool", ErrorCode.POOL_DESTROYED, "Pooled object was destroyed", "Projectile", this);
	}
}
