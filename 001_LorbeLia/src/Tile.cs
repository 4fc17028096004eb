/*
 * A grid cell whose TileProperty decides its pooled scene object, its hit points, its deposit and
 * what it does to units. Setting Property resets hit points and swaps the pooled visual for the
 * prefab of the new kind, unless the tile is Invisible. It also tells the Lava singleton whether
 * the cell is lava and hits units already on a cell that turns to lava. A Deposit at zero or below
 * turns the tile back to Normal. The enter, exit and center callbacks apply marsh slowing, lava
 * kills and spring knockback, and DoHit wears hit points down until the tile becomes the target
 * property.
 */
using UnityEngine;

public class Tile
{
    public const int MaxHitPoints = 3;
	public Grid Grid;
	public Vector2 Position;
    public bool Reserved;
	public Rect Bounds;
    public bool Invisible;

    private int deposit;
    private GameObject tileObject;
    /// <summary>
    /// The -1 start differs from every named kind, so the first assignment, even of Normal, runs
    /// the whole setter instead of returning early.
    /// </summary>
    private TileProperty property = (TileProperty)(-1);
    private GameObject lightning;
    
    private int hitPoints = MaxHitPoints;

    public int Deposit
    {
        get { return deposit; }
        // The value is clamped at zero, and reaching zero turns the tile Normal. The FoodHotspot
        // branch of Property sets this from configuration.
        set
        {
            deposit = value;
            if (deposit <= 0)
            {
                deposit = 0;
                Property = TileProperty.Normal;
            }
        }
    }

    public GameObject TileObject {
        get { return tileObject; }
    }

    public int HitPoints
    {
        get { return hitPoints; }
    }

    public TileProperty Property
    {
        get { return property; }
        set
        {
            // Assigning the current kind again keeps the hit points and the existing visual.
            if (property == value)
            {
                return;
            }
            this.property = value;

            hitPoints = MaxHitPoints;

            // The old visual goes back to the pool first. Lava and any kind not listed in the
            // switch, such as Normal, then get no object of their own.
            PoolService.Destroy(tileObject);
            tileObject = null;

            Object prefab = null;
            switch (property)
            {
                case TileProperty.FoodHotspot:
                    prefab = Constants.Instance.MoonstoneTilePrefab;
                    Deposit = Constants.Instance.MoonstoneTileDeposit;
                    break;
                case TileProperty.Boulder:
                    prefab = Constants.Instance.BoulderTilePrefab;
                    break;
                case TileProperty.Spring:
                    // Spring and Ambush index their prefab arrays by the current stage's
                    // Environment value.
                    prefab = Constants.Instance.SpringTilePrefabs[(int)(Stage.Instance.Level.Stage.Environment)];
                    break;
                case TileProperty.Marsh:
                    prefab = Constants.Instance.MarshTilePrefab;
                    break;
                case TileProperty.Blocker:
                    prefab = Constants.Instance.BlockerTilePrefab;
                    break;
                case TileProperty.Lava:
                    prefab = null;
                    break;
                case TileProperty.Ambush:
                    prefab = Constants.Instance.AmbushTilePrefabs[(int)(Stage.Instance.Level.Stage.Environment)];
                    break;
                case TileProperty.Flowers:
                    prefab = Constants.Instance.FlowersTilePrefab;
                    break;
                case TileProperty.Poles:
                    prefab = Constants.Instance.PolesTilePrefab;
                    break;
            }

            // An invisible tile keeps its gameplay effects but gets no visual.
            if (!Invisible && prefab != null)
            {
                tileObject = (GameObject)PoolService.Instantiate(prefab);
                TransformHelper.SetXY(tileObject.transform, Position);
                tileObject.transform.parent = AssetHelper.GetGroup("Tiles");
                // Sorted kinds take a Z from the grid row so they layer with units in that row,
                // while the others sit at the fixed back Z.
                if (TilePropertyHelper.IsSorted(property))
                {
                    TransformHelper.SetZ(tileObject.transform, ZSorter.GetBackLayerZ(this.Grid.y));
                }
                else
                {
                    TransformHelper.SetZ(tileObject.transform, ZSorter.GetBackZ());
                }
            }

            // This runs on every change, so a tile that stops being lava is cleared from the lava
            // map too.
            if (Lava.HasInstance())
            {
                Lava.Instance.SetLavaTile(this.Grid, this.Property == TileProperty.Lava);
            }

            // OnTileEnter only catches units that arrive later, so units already standing here are
            // hit now with a one-shot lava hit.
            if (this.Property == TileProperty.Lava)
            {
                var entities = Stage.Instance.Registry.GetEntitiesMatchArea<Unit>(this.Grid, this.Grid);
                for (int i = 0; i < entities.Count; i++)
                {
                    var unit = entities[i];
                    unit.Hit(new HitArgs { DamageType = DamageMask.Lava, OneShot = true, Death = global::Death.PileOfAshes });
                }

            }
        }
    }

    public void OnTileEnter(Entity entity)
    {
        switch (property)
        {
            case TileProperty.Marsh:
                var unit = entity as Unit;
                if (unit)
                {
                    // Exit subtracts the same factor, so each marsh entry must be matched by an
                    // exit to restore the unit's speed.
                    unit.SpeedFactor += Constants.Instance.MarshTileFactor;
                }
                break;

            case TileProperty.Lava:
                var lavaUnit = entity as Unit;
                if (lavaUnit)
                {
                    lavaUnit.Hit(new HitArgs { DamageType = DamageMask.Lava, OneShot = true, Death = global::Death.PileOfAshes });
                }
                break;
            default:
                break;
        }
    }

    public void OnTileExit(Entity entity)
    {
        switch (property)
        {
            case TileProperty.Marsh:
                var unit = entity as Unit;
                if (unit)
                {
                    unit.SpeedFactor -= Constants.Instance.MarshTileFactor;
                }
                break;
            default:
                break;
        }
    }

    public void OnTileCenter(Entity entity)
    {
        switch (property)
        {
            case TileProperty.Spring:
                var unit = entity as Unit;
                // Only grounded units that are not already knocked back are launched. For example,
                // a unit facing left at x = 5 with a distance of 2 targets x = 3.
                if (unit && !unit.KnockedBack && unit.Vertical == Vertical.Ground)
                {
                    var distance = Constants.Instance.SpringTileDistance;
                    var pos = unit.Position + (float)(unit.Facing == Facing.Right ? 1 : -1) * Vector2.right * distance;

                    // Without a MoveKnockbackAbility the unit does not move, but the spring object
                    // still gets OnSpring.
                    var ability = unit.AI.GetComponent<MoveKnockbackAbility>();
                    if (ability)
                    {
                        unit.AI.Cast(ability, new AbilityArgs { Position = pos });
                    }

                    // A spring tile may lack a scene object; an invisible spring tile leaves it
                    // null.
                    if (tileObject)
                    {
                        tileObject.SendMessage("OnSpring");
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Nothing happens if the tile is already the target kind. With 3 hit points and damage 1, the
    /// third hit converts the tile.
    /// </summary>
    public void DoHit(int damage, TileProperty toProperty)
    {
        if (property == toProperty)
        {
            return;
        }
        hitPoints -= damage;

        if (tileObject)
        {
            tileObject.SendMessage("OnTileHitted", hitPoints);
        }
        else if (toProperty == TileProperty.Lava)
        {
            tileObject = (GameObject)PoolService.Instantiate(Constants.Instance.LavaCrackPrefab);
            TransformHelper.SetXY(tileObject.transform, Position);
            TransformHelper.SetZ(tileObject.transform, ZSorter.GetLavaZ());
            tileObject.SendMessage("OnTileHitted", hitPoints);
            tileObject.transform.parent = AssetHelper.GetGroup("Tiles");
        }

        if (toProperty == TileProperty.Lava)
        {
            // The destroyed effect plays on the hit that drops hit points to zero or below, and
            // the damaged effect plays otherwise. Both go in the front layer of the tile's row.
            GameObject message = hitPoints <= 0 ? Constants.Instance.LavaTileDestroyedEffect : Constants.Instance.LavaTileDamagedEffect;
            if (message != null)
            {
                GameObject sobj = PoolService.Instantiate(message) as GameObject;
                sobj.transform.position = Stage.Instance.Field.ToWorld(this.Grid);
                TransformHelper.SetZ(sobj.transform, ZSorter.GetFrontLayerZ(this.Grid.y));
            }
        }

        if (hitPoints <= 0)
        {
            // The setter then resets hit points to MaxHitPoints for the new kind.
            hitPoints = 0;
            Property = toProperty;
        }
    }

    public void OnDestroy()
    {
        PoolService.Destroy(tileObject);
    }
}
