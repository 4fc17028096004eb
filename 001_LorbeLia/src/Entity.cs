/*
 * Base class for objects placed on the stage grid. Assigning Position drives everything else. It
 * moves the transform, recomputes Grid through the stage field, fires tile exit/enter/center
 * callbacks from the stage registry, picks a depth from the subclass GetZ or ZSorter, realigns
 * shadow and aura depths, and rebuilds Bounds. Facing mirrors the transform and changes which way
 * Bounds, GetRange, GridMin and GridMax extend from the anchor cell. Located turns true after the
 * first Position assignment, and until then every Prev value mirrors the value being set. The
 * pause and time-scale helpers reach PausableCoroutineBehaviour components on this object and its
 * direct children.
 */
using System;
using UnityEngine;

public abstract class Entity : PausableBehaviour
{
	public EntityDesc Desc;
	public Facing PrefabFacing;
	public Facing StandFacing;
	public Transform Shadow;
	public Transform AuraDebuff;
	public Transform AuraMultiplayer;

	/// <summary>
	/// Shared by every Entity subclass, so ids are unique across all entity kinds in the running
	/// program.
	/// </summary>
	private static int idCounter;

	/// <summary>
	/// Runs at construction, so the first entity created gets 1, the next 2, and so on.
	/// </summary>
	public readonly int Id = ++idCounter;
	/// <summary>
	/// When false, the Position setter leaves the transform's z untouched.
	/// </summary>
	public bool ChangableZ = true;
	/// <summary>
	/// Start creates a pooled shadow only if this is true and no pooled shadow is already held.
	/// </summary>
	public bool MakeShadowOnStart = true;

	/// <summary>
	/// Holds Field.ToWorld(Grid) as of the last row change or first placement. It can also be
	/// assigned directly.
	/// </summary>
	public Vector2 GridPosition
	{
		get { return gridPosition; }
		set { gridPosition = value; }
	}

	private Vector2 gridPosition;
	/// <summary>
	/// Instance taken from ShadowCache. The Position setter keeps it on Shadow's position, and
	/// DestroyShadowAndAuras returns it.
	/// </summary>
	private Transform cachedShadow;

	public Rect Bounds
	{
		get { return bounds; }
	}

	private Rect bounds;

	private Facing facing;
	
	/// <summary>
	/// Width and height in cells. Bounds, GetRange, GridMin and GridMax all read it.
	/// </summary>
	public Vector2 Size;

	private Grid grid;
	private Vector2 position;

	protected virtual void Start()
	{
		if (MakeShadowOnStart && cachedShadow == null)
		{
			CreateShadow();
		}
	}

	/// <summary>
	/// The anchor cell spans Position ±0.5. Facing Left extends the rect toward +x and any other
	/// facing toward -x. For Position (5,2) and Size (3,1), Left gives x 4.5..7.5 and Right gives x
	/// 2.5..5.5.
	/// </summary>
	void UpdateBounds()
	{
        if(this.Facing == Facing.Left)
        {
            bounds = new Rect(this.Position.x - 0.5f, this.Position.y - 0.5f, this.Size.x, this.Size.y);
        } else
        {
            bounds = new Rect(this.Position.x - (this.Size.x - 1) - 0.5f, this.Position.y - 0.5f, this.Size.x, this.Size.y);
        }
    }

	/// <summary>
	/// Same range with no rotation and no row offset.
	/// </summary>
	public Range GetRange(float front, float back, Facing rangeFacing)
	{
		return GetRange(front, back, rangeFacing, 0f, 0);
	}

	/// <summary>
	/// Start is the body edge on the rangeFacing side, moved back by `back`, and End is that edge
	/// moved ahead by `front`. Both ends sit on row Position.y - offset. Facing Right, rangeFacing
	/// Right, Position.x 5, front 2, back 1: the edge is 5.5, so Start.x is 4.5 and End.x is 7.5.
	/// </summary>
	public Range GetRange(float front, float back, Facing rangeFacing, float angle, int offset)
	{
		Range result;

		float start;

		if (Facing == Facing.Left)
		{
			if (rangeFacing == Facing.Left)
			{
				start = Position.x - 0.5f;
			}
			else
			{
				start = Position.x + Size.x - 0.5f;
			}
		}
		else
		{
			if (rangeFacing == Facing.Right)
			{
				start = Position.x + 0.5f;
			}
			else
			{
				start = Position.x - Size.x + 0.5f;
			}
		}

		result.Start = new Vector2(start + (rangeFacing == Facing.Right ? -1 : 1) * back, Position.y - offset);
		result.End = new Vector2(start + (rangeFacing == Facing.Right ? 1 : -1) * front, Position.y - offset);

		// Only End is rotated, around Start, so the range keeps its origin and length.
		if (Mathf.Abs(angle) > float.Epsilon)
		{
			result.End = Vector2Helper.RotateAround(result.End, result.Start, angle);
		}

		return result;
	}

	public Facing PrevFacing { get; private set; }

	public Facing Facing

	{
		get { return facing; }
		// Before placement every assignment applies and PrevFacing equals the new value. After
		// placement only real changes apply. Any other localScale set on this transform is
		// replaced by ±1 on x.
		set
		{
			if (!Located || facing != value)
			{
				PrevFacing = Located ? facing : value;

				facing = value;

				if (facing == PrefabFacing)
				{
					Transform.localScale = Vector3.one;
				}
				else
				{
					Transform.localScale = new Vector3(-1, 1, 1);
				}
			}
		}
	}

	/// <summary>
	/// Lowest covered cell. Size is rounded and at least 1 per axis, so Size (2.6,1) covers 3
	/// columns. Rows run from Grid.y - height + 1 up to Grid.y. Facing Left puts the columns at
	/// Grid.x and to its right, and other facings put them to its left.
	/// </summary>
	public Grid GridMin
	{
		get
		{
			if (Facing == Facing.Left)
			{
				return new Grid(Grid.x, Grid.y - Mathf.Max(1, Mathf.RoundToInt(Size.y)) + 1);
			}
			else
			{
				return new Grid(Grid.x - Mathf.Max(1, Mathf.RoundToInt(Size.x)) + 1, Grid.y - Mathf.Max(1, Mathf.RoundToInt(Size.y)) + 1);
			}
		}
	}

	public Grid GridMax
	{
		get
		{
			if (Facing == Facing.Left)
			{
				return new Grid(Grid.x + Mathf.Max(1, Mathf.RoundToInt(Size.x)) - 1, Grid.y);
			}
			else
			{
				return new Grid(Grid.x, Grid.y);
			}
		}
	}

	public Grid PrevGrid { get; private set; }

	public Grid Grid
	{
		get { return grid; }
		// Assigned only from the Position setter, so PrevGrid follows the same first-placement
		// rule as PrevPosition.
		private set
		{
			PrevGrid = Located ? grid : value;

			grid = value;
		}
	}

	public Vector2 PrevPosition { get; private set; }

	public Vector2 Position
	{
		get { return position; }
		// Order matters here: Grid must be recomputed before the tile callbacks so PrevGrid holds
		// the cell just left. On first placement PrevGrid equals Grid, so one tile receives
		// OnTileExit and then OnTileEnter.
		set
		{
			PrevPosition = Located ? position : value;

			position = value;

			TransformHelper.SetXY(Transform, position);

			Grid = Stage.Instance.Field.ToGrid(position);

			if (!PrevGrid.Equals(Grid) || !Located)
			{
				Tile prevTile = Stage.Instance.Registry.GetTile(PrevGrid);
				Tile nextTile = Stage.Instance.Registry.GetTile(Grid);

				if (prevTile != null)
				{
					prevTile.OnTileExit(this);
				}

				if (nextTile != null)
				{
					nextTile.OnTileEnter(this);
				}
			}

			// Если юнит пересёк центр тайла, то вызываем для этого тайла событие.
			if (PrevGrid.Equals(Grid))
			{
				Tile currTile = Stage.Instance.Registry.GetTile(Grid);
				if (currTile != null)
				{
					// Mathf.Sign returns 1 for zero. Tile x 3: moving from 3.1 to 3.0 fires the
					// event, while moving from 2.9 to 3.0 fires only on the next step past the
					// center.
					if (Mathf.Sign(currTile.Position.x - PrevPosition.x) != Mathf.Sign(currTile.Position.x - Position.x))
					{
						currTile.OnTileCenter(this);
					}
				}
			}

			// Horizontal moves within one row do not refresh gridPosition. Only its y is read
			// below.
			if (PrevGrid.y != Grid.y || !Located)
			{
				gridPosition = Stage.Instance.Field.ToWorld(Grid);
			}

			if (ChangableZ)
			{
				// если мы находимся на прямо грани/в центре клетки, то у них будет некоторый z [Unit.ZOrer], иначе некоторый z' [Entity.getBetweenZ]
				// При этом, тролль не уйдёт позади коробок, если будет находиться посреди клетки (когда-то, давно..)

				if (Mathf.Abs(Position.y - gridPosition.y) < float.Epsilon && (this is Troll == false || Mathf.Abs(this.Position.x - this.PrevPosition.x) < float.Epsilon))
				{
					TransformHelper.SetZ(Transform, GetZ(Grid.x, Grid.y));
				}
				else
				{
					// Off the row line, the depth comes from the row and whether Position.y lies
					// above gridPosition.y.
					TransformHelper.SetZ(Transform, ZSorter.GetBetweenZ(Grid.y, Position.y > gridPosition.y));
				}
			}

			if (Shadow)
			{
				TransformHelper.SetZ(Shadow, ZSorter.GetShadowZ());
			}

			// Copies Shadow's current world position, including z, onto the pooled shadow.
			if (cachedShadow)
			{
				cachedShadow.position = Shadow.position;
			}

			if (AuraDebuff)
			{
				// default(int) is 0, so both auras use back-layer z for index 0.
				TransformHelper.SetZ(AuraDebuff, ZSorter.GetBackLayerZ(default(int)));
			}

			if (AuraMultiplayer)
			{
				TransformHelper.SetZ(AuraMultiplayer, ZSorter.GetBackLayerZ(default(int)));
			}

			// Set last, so the whole first assignment sees Located as false.
			Located = true;
            UpdateBounds();
        }
	}

	public bool Located { get; private set; }

	public void RestoreStandFacing()
	{
		Facing = StandFacing;
	}

	/// <summary>
	/// Reaches components on this object and on its direct children only. Deeper descendants keep
	/// their time scale. PauseScripts and ResumeScripts cover the same set.
	/// </summary>
	public void SetTimeScale(float timeScale)
	{
		PausableCoroutineBehaviour[] childrens;

		PausableCoroutineBehaviour[] components = GetComponents<PausableCoroutineBehaviour>();

		foreach (PausableCoroutineBehaviour component in components)
		{
			component.TimeScale = timeScale;
		}

		for (int i = 0; i < Transform.childCount; i++)
		{
			Transform child = Transform.GetChild(i);

			childrens = child.GetComponents<PausableCoroutineBehaviour>();
			foreach (PausableCoroutineBehaviour component in childrens)
			{
				component.TimeScale = timeScale;
			}
		}
	}

	public void PauseScripts()
	{
		PausableCoroutineBehaviour[] childrens;

		PausableCoroutineBehaviour[] components = GetComponents<PausableCoroutineBehaviour>();

		foreach (PausableCoroutineBehaviour component in components)
		{
			component.Pause();
		}

		for (int i = 0; i < Transform.childCount; i++)
		{
			Transform child = Transform.GetChild(i);

			childrens = child.GetComponents<PausableCoroutineBehaviour>();
			foreach (PausableCoroutineBehaviour component in childrens)
			{
				component.Pause();
			}
		}
	}

	public void ResumeScripts()
	{
		PausableCoroutineBehaviour[] childrens;

		PausableCoroutineBehaviour[] components = GetComponents<PausableCoroutineBehaviour>();

		foreach (PausableCoroutineBehaviour component in components)
		{
			component.Resume();
		}

		for (int i = 0; i < Transform.childCount; i++)
		{
			Transform child = Transform.GetChild(i);

			childrens = child.GetComponents<PausableCoroutineBehaviour>();

			foreach (PausableCoroutineBehaviour component in childrens)
			{
				component.Resume();
			}
		}
	}

	/// <summary>
	/// The reference is cleared even when no cache exists, so a later CreateShadow starts fresh.
	/// Children of Shadow are destroyed from the last index down, so each index still names an
	/// unvisited child even if a destroyed child leaves the hierarchy at once.
	/// </summary>
	public void DestroyShadowAndAuras()
	{
		if (cachedShadow && ShadowCache.HasInstance())
		{
			ShadowCache.Instance.Put(cachedShadow);
		}
		cachedShadow = null;

		if (Shadow)
		{
			for (int i = Shadow.childCount - 1; i >= 0; i--)
			{
				PoolService.Destroy(Shadow.GetChild(i));
			}
		}

		if (AuraDebuff)
		{
			PoolService.Destroy(AuraDebuff.gameObject);
		}

		if (AuraMultiplayer)
		{
			PoolService.Destroy(AuraMultiplayer.gameObject);
		}
	}

	/// <summary>
	/// Pair each call with DestroyShadowAndAuras, since a second call takes another instance and
	/// drops the first reference. World scale is copied as absolute values, so a mirrored entity (x
	/// scale -1) casts an unmirrored shadow. With no cache, any earlier cachedShadow is returned
	/// unchanged.
	/// </summary>
	public Transform CreateShadow()
	{
		if (Shadow && ShadowCache.HasInstance())
		{
			cachedShadow = ShadowCache.Instance.Get();
		}

		if (cachedShadow)
		{
			TransformHelper.SetXY(cachedShadow, Shadow.position);
			TransformHelper.SetZ(cachedShadow, ZSorter.GetShadowZ());
			cachedShadow.rotation = Shadow.rotation;

			Vector3 lossyScale = Shadow.lossyScale;

			lossyScale.x = Mathf.Abs(lossyScale.x);
			lossyScale.y = Mathf.Abs(lossyScale.y);
			cachedShadow.localScale = lossyScale;
		}
		else
		{
		}

		return cachedShadow;
	}

	/// <summary>
	/// Depth for an entity standing exactly on the row line of cell (gridX, gridY).
	/// </summary>
	protected abstract float GetZ(int gridX, int gridY);
}
