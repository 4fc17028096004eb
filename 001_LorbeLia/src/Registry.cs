/*
 * Keeps the live state of a grid level: every entity in one list with units mirrored in a second,
 * a per-cell Tile array, and one counter grid per AreaType. Entities are registered and
 * unregistered through Add and Remove, then queried by type plus a shape test (line, circle, grid
 * cell or inclusive grid box). Queries can be filtered by an Ability, Lightning, Projectile, Bomb
 * or AI matcher and sorted by a comparison such as Sort or SortUnits. Trolls flag their footprint
 * tiles as reserved, and IsReserved combines that flag with blocking terrain.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Registry
{
  /// <summary>
  /// Indexes into areas; COUNT is not an area itself but sets how many counter grids are built.
  /// </summary>
  public enum AreaType : int { Fart, Heal, Debuff, COUNT }

  GridField field;
  List<Entity> entities;
  List<Unit> units;
  /// <summary>
  /// Indexed by absolute grid coordinates; after Scroll, cells left of the field's Min hold null.
  /// </summary>
  Tile[,] tiles;

  /// <summary>
  /// One int grid per AreaType; each cell counts how many SetArea calls currently cover it.
  /// </summary>
  List<int[,]> areas;

  /// <summary>
  /// GameObjects of removed units, held until Clear destroys them.
  /// </summary>
  List<GameObject> corpses;
  List<GameObject> effects;

  public Registry(GridField field, List<TileProperty> tileArray, List<bool> invisibleTiles)
  {
    this.field = field;
    entities = new List<Entity>();
    units = new List<Unit>();
    effects = new List<GameObject>();

    // Each tile gets its grid, world position and a 1x1 Bounds centred on that position, which
    // ClipRange linecasts against.
    tiles = new Tile[field.Size.x, field.Size.y];
    for (int x = 0; x < field.Size.x; ++x)
      for (int y = 0; y < field.Size.y; ++y)
      {
        tiles[x, y] = new Tile();
        tiles[x, y].Grid = new Grid(x, y);
        tiles[x, y].Position = field.ToWorld(tiles[x, y].Grid);
        tiles[x, y].Bounds = new Rect(tiles[x, y].Position.x - 0.5f, tiles[x, y].Position.y - 0.5f, 1.0f, 1.0f);
        // The flat lists are read at x + y * 10, so tile (3, 2) takes element 23.
        tiles[x, y].Invisible = invisibleTiles[x + y * 10];
        tiles[x, y].Property = tileArray[x + y * 10];
      }

    // All counters start at zero, so IsArea is false everywhere until SetArea runs.
    areas = new List<int[,]>();
    for (var i = 0; i < (int)AreaType.COUNT; ++i)
      areas.Add(new int[field.Size.x, field.Size.y]);

    corpses = new List<GameObject>();
  }

  /// <summary>
  /// Calls field.Scroll(), then rebuilds tiles from the field's Min and Max. Tiles left of Min.x
  /// get OnDestroy and leave null cells, tiles from Min.x to Max.x - 1 keep their indices, and
  /// column Max.x gets fresh Tiles with only Grid and Position set. Area counters below Max.x are
  /// copied, and the new column starts at zero.
  /// </summary>
  public void Scroll()
  {
    field.Scroll();

    var min = field.Min;
    var max = field.Max;
    var tmp = new Tile[max.x + 1, max.y + 1];
    for (var x = 0; x < max.x; ++x)
    {
      for (var y = 0; y <= max.y; ++y)
      {
        if (x < min.x)
        {
          if (tiles[x, y] != null)
            tiles[x, y].OnDestroy();
        }
        else
          tmp[x, y] = tiles[x, y];
      }
    }

    for (var y = 0; y <= max.y; ++y)
    {
      var grid = new Grid(max.x, y);
      tmp[max.x, y] = new Tile();
      tmp[max.x, y].Grid = grid;
      tmp[max.x, y].Position = field.ToWorld(grid);
    }

    tiles = tmp;

    for (var i = 0; i < areas.Count; ++i)
    {
      var tmpArea = new int[max.x + 1, max.y + 1];
      for (var x = 0; x < max.x; ++x)
        for (var y = 0; y <= max.y; ++y)

          tmpArea[x, y] = areas[i][x, y];
      areas[i] = tmpArea;
    }
  }

  /// <summary>
  /// Lower corner of a size-wide box beside grid: facing Right the box starts at grid.x, otherwise
  /// it ends there, so grid (5, 2) with size (3, 1) facing Left gives (2, 2); each axis is clamped
  /// into the field.
  /// </summary>
  private Grid ClampBottomBound(Grid grid, Grid size, Facing facing)
  {
    return new Grid(
      Mathf.Clamp(facing == Facing.Right ? grid.x : grid.x - size.x, 0, field.Size.x - 1),
      Mathf.Clamp(grid.y, 0, field.Size.y - 1)
    );
  }

  /// <summary>
  /// Upper corner of the same box: facing Right, grid (5, 2) with size (3, 1) gives (8, 3) before
  /// clamping to field.Size - 1.
  /// </summary>
  private Grid ClampUpperBound(Grid grid, Grid size, Facing facing)
  {
    return new Grid(
      Mathf.Clamp(facing == Facing.Right ? grid.x + size.x : grid.x, 0, field.Size.x - 1),
      Mathf.Clamp(grid.y + size.y, 0, field.Size.y - 1)
    );
  }

  /// <summary>
  /// Unflags ReservedGrid through ReservedGrid + Size - 1 on each axis; ReservedGrid (4, 1) with
  /// Size (2, 2) clears (4..5, 1..2). Nothing is cleared unless the anchor lies in the field.
  /// </summary>
  private void ClearReserved(Troll troll)
  {
    if (field.Contains(troll.ReservedGrid))
      for (var x = troll.ReservedGrid.x; x <= troll.ReservedGrid.x + troll.Size.x - 1.0f; ++x)
        for (var y = troll.ReservedGrid.y; y <= troll.ReservedGrid.y + troll.Size.y - 1.0f; ++y)
          if (field.Contains(new Grid(x, y)))
            tiles[x, y].Reserved = false;
  }

  /// <summary>
  /// Flags the same footprint as ClearReserved, skipping cells outside the field without testing
  /// the anchor first.
  /// </summary>
  private void FillReserved(Troll troll)
  {
    for (var x = troll.ReservedGrid.x; x <= troll.ReservedGrid.x + troll.Size.x - 1.0f; ++x)
      for (var y = troll.ReservedGrid.y; y <= troll.ReservedGrid.y + troll.Size.y - 1.0f; ++y)
        if (field.Contains(new Grid(x, y)))
          tiles[x, y].Reserved = true;
  }

  /// <summary>
  /// Units also go into units, which UnitExists scans instead of the full entity list.
  /// </summary>
  public void Add(Entity entity)
  {
    entities.Add(entity);
    if (entity is Unit)
      units.Add(entity as Unit);
  }

  /// <summary>
  /// Returns whether the entity was registered. Only then do unit objects become corpses,
  /// projectile and pickable objects return to the pool, and shadows and auras get destroyed.
  /// </summary>
  public bool Remove(Entity entity)
  {
    var result = entities.Remove(entity);
    if (result && entity is Unit)
    {
      corpses.Add(entity.GameObject);
      units.Remove(entity as Unit);
    }
    if (result && entity is Projectile)
      PoolService.Put(entity.Desc.Prefab, entity.GameObject);
    if (result && entity is Pickable)
      PoolService.Put(entity.Desc.Prefab, entity.GameObject);
    if (result)
      entity.DestroyShadowAndAuras();
    // A troll's footprint is cleared even when it was not registered.
    if (entity is Troll)
      ClearReserved((Troll)entity);

    return result;
  }

  public Grid GetGrid(Vector2 position)
  {
    return field.ToGrid(position);
  }

  /// <summary>
  /// Clears and refills the caller's list with T entities that the lightning accepts and whose
  /// bounds the range line crosses; a null comparison keeps registration order.
  /// </summary>
  public void GetEntities<T>(List<T> result, Lightning lightning, Range range, System.Comparison<T> comparison) where T : Unit
  {
    result.Clear();
    for (var i = 0; i < entities.Count; ++i)
    {
      var entity = entities[i] as T;
      if (entity != null && lightning.IsUnitMatch(entity) && IsLineMatch(entity, range))
        result.Add(entity);
    }

    if (comparison != null)
      result.Sort(comparison);
  }

  /// <summary>
  /// Same as the Lightning overload, except the line test runs before the projectile's match.
  /// </summary>
  public void GetEntities<T>(List<T> result, Projectile projectile, Range range, System.Comparison<T> comparison) where T: Unit
  {
    result.Clear();
    for (var i = 0; i < entities.Count; ++i)
    {
      var entity = entities[i] as T;
      if (entity != null && IsLineMatch(entity, range))
        if (projectile.IsUnitMatch(entity))
          result.Add(entity);
    }

    if (comparison != null)
      result.Sort(comparison);
  }

  public List<T> GetEntities<T>(Vector2 center, float radius) where T: Entity
  {
    return GetEntities<T>(center, radius, null);
  }

  /// <summary>
  /// The circle test uses entity Position, not Bounds, so an entity counts only when its position
  /// lies within radius.
  /// </summary>
  public List<T> GetEntities<T>(Vector2 center, float radius, System.Comparison<T> comparison) where T : Entity
  {
    var result = new List<T>();
    for (var i = 0; i < entities.Count; ++i)
    {
      var entity = entities[i] as T;
      if (entity != null && IsCircleMatch(entity, center, radius))
        result.Add(entity);
    }

    if (comparison != null)
      result.Sort(comparison);

    return result;
  }

  public List<T> GetEntities<T>() where T: Entity
  {
    var result = new List<T>();
    PutEntitiesInto(result);
    return result;
  }

  /// <summary>
  /// Refills the caller's list instead of allocating; GetEntities&lt;T&gt;(List&lt;T&gt;) does the
  /// same.
  /// </summary>
  public void PutEntitiesInto<T>(List<T> result) where T : Entity
  {
    result.Clear();
    for (var i = 0; i < entities.Count; ++i)
    {
      var entity = entities[i] as T;
      if (entity != null)
        result.Add(entity);
    }
  }

  public int GetCount<T>() where T : Entity
  {
    var result = 0;
    for (var i = 0; i < entities.Count; ++i)
    {
      var entity = entities[i] as T;
      if (entity != null)
        result++;
    }

    return result;
  }

  public void GetEntities<T>(List<T> result) where T : Entity
  {
    result.Clear();
    for (var i = 0; i < entities.Count; ++i)
    {
      var entity = entities[i] as T;
      if (entity != null)
        result.Add(entity);
    }
  }

  public List<T> GetEntitiesMatchGrid<T>(Grid grid) where T : Entity
  {
    return GetEntitiesMatchGrid<T>(grid, null);
  }

  /// <summary>
  /// Compares entity.Grid with Equals, not the entity's GridMin..GridMax span.
  /// </summary>
  public List<T> GetEntitiesMatchGrid<T>(Grid grid, System.Comparison<T> comparison) where T : Entity
  {
    var result = new List<T>();
    for (var i = 0; i < entities.Count; ++i)
    {
      var entity = entities[i] as T;
      if (entity != null && IsGridMatch(entity, grid))
        result.Add(entity);
    }

    if (comparison != null)
      result.Sort(comparison);

    return result;
  }

  public List<T> GetEntitiesMatchArea<T>(Grid min, Grid max) where T : Entity
  {
    List<T> result = new List<T>();
    for (var i = 0; i < entities.Count; ++i)
    {
      var entity = entities[i] as T;
      if (entity != null && IsAreaMatch(entity, min, max))
        result.Add(entity);
    }

    return result;
  }

  public List<T> GetUnits<T>() where T : Unit
  {
    var result = new List<T>();
    for (var i = 0; i < entities.Count; ++i)
    {
      var unit = entities[i] as T;
      if (unit != null)
        result.Add(unit);
    }

    return result;
  }

  public List<T> GetUnits<T>(Ability ability, Vector2 center, float radius, System.Comparison<T> comparison) where T : Unit
  {
    List<T> result = new List<T>();
    for (var i = 0; i < entities.Count; ++i)
    {
      var entity = entities[i] as T;
      if (entity != null && ability.IsUnitMatch(entity) && IsCircleMatch(entity, center, radius))
        result.Add(entity);
    }

    if (comparison != null)
      result.Sort(comparison);

    return result;
  }

  public List<T> GetUnits<T>(Ability ability, Range range, System.Comparison<T> comparison) where T : Unit
  {
    List<T> result = new List<T>();
    for (var i = 0; i < entities.Count; ++i)
    {
      var entity = entities[i] as T;
      if (entity != null && ability.IsUnitMatch(entity) && IsLineMatch(entity, range))
        result.Add(entity);
    }

    if (comparison != null)
      result.Sort(comparison);

    return result;
  }

  public void GetUnits<T>(List<T> result, Ability ability, Grid min, Grid max, System.Comparison<T> comparison) where T : Unit
  {
    result.Clear();
    for (var i = 0; i < entities.Count; ++i)
    {
      var entity = entities[i] as T;
      if (entity != null && ability.IsUnitMatch(entity) && IsAreaMatch(entity, min, max))
        result.Add(entity);
    }

    if (comparison != null)
      result.Sort(comparison);
  }

  public void GetUnits<T>(List<T> result, Bomb ability, Grid min, Grid max, System.Comparison<T> comparison) where T : Unit
  {
    result.Clear();
    for (var i = 0; i < entities.Count; ++i)
    {
      var entity = entities[i] as T;
      if (entity != null && ability.IsUnitMatch(entity) && IsAreaMatch(entity, min, max))
        result.Add(entity);
    }

    if (comparison != null)
      result.Sort(comparison);
  }

  public List<T> GetEntities<T>(VikingBigBoyAI vikingBadBoy, Grid min, Grid max, System.Comparison<T> comparison) where T : Unit
  {
    var result = new List<T>();
    for (var i = 0; i < entities.Count; ++i)
    {
      var unit = entities[i] as T;
      if (unit != null && vikingBadBoy.IsUnitMatch(unit) && IsAreaMatch(unit, min, max))
        result.Add(unit);
    }

    if (comparison != null)
      result.Sort(comparison);

    return result;
  }

  /// <summary>
  /// Stops at the first unit whose bounds the line crosses; null entries are skipped.
  /// </summary>
  public bool UnitExists(Range matchPos)
  {
    bool result = false;
    for (var i = 0; i < units.Count; ++i)
    {
      var unit = units[i];
      if (unit != null)
        if (IsLineMatch(unit, matchPos))
        {
          result = true;
          break;
        }
    }
    return result;
  }

  public bool UnitExists(Ability matchProp, Range matchPos)
  {
    bool result = false;
    for (var i = 0; i < units.Count; ++i)
    {
      var unit = units[i];
      if (unit != null)
        if (IsLineMatch(unit, matchPos) && matchProp.IsUnitMatch(unit))
        {
          result = true;
          break;
        }
    }
    return result;
  }

  public bool UnitExists(Ability matchProp, Grid min, Grid max)
  {
    bool result = false;
    for (var i = 0; i < units.Count; ++i)
    {
      var unit = units[i];
      if (unit != null)
        if (IsAreaMatch(unit, min, max) && matchProp.IsUnitMatch(unit))
        {
          result = true;
          break;
        }
    }
    return result;
  }

  public static bool IsLineMatch(Entity entity, Range line)
  {
    return RectHelper.Linecast(entity.Bounds, line);
  }

  /// <summary>
  /// Inclusive overlap on both axes: entity (2..3, 0..1) and area (3..5, 1..1) share cell (3, 1)
  /// and match, but area (4..5, 0..1) does not.
  /// </summary>
  public static bool IsAreaMatch(Entity entity, Grid min, Grid max)
  {
    Grid entityMin = entity.GridMin;
    Grid entityMax = entity.GridMax;
    return entityMin.x <= max.x && min.x <= entityMax.x && entityMin.y <= max.y && min.y <= entityMax.y;
  }

  /// <summary>
  /// Compares squared distances, so no square root is taken; an entity exactly on the circle
  /// matches, e.g. radius 2 at offset (0, 2) gives 4 &lt;= 4.
  /// </summary>
  public static bool IsCircleMatch(Entity entity, Vector2 center, float radius)
  {
    return (entity.Position - center).sqrMagnitude <= radius * radius;
  }

  public static bool IsGridMatch(Entity entity, Grid grid)
  {
    return entity.Grid.Equals(grid);
  }

  /// <summary>
  /// Sorts by Position.x, ascending for Right and descending otherwise: x values 3, 1, 2 become 1,
  /// 2, 3 facing Right and 3, 2, 1 facing Left.
  /// </summary>
  public static System.Comparison<T> Sort<T>(Facing facing) where T : Entity
  {
    return delegate(T a, T b) {
      int sign = facing == Facing.Right ? 1 : -1;
      return sign * a.Position.x.CompareTo(b.Position.x);
    };
  }

  /// <summary>
  /// Uses the same x order as Sort; among units at equal x, the one whose CounterDirection shares a
  /// bit with damageDirection comes first.
  /// </summary>
  public static System.Comparison<Unit> SortUnits(Facing facing, DamageDirection damageDirection)
  {
    return delegate (Unit a, Unit b)
    {
      if (a == b)
        return 0;

      int sign = facing == Facing.Right ? 1 : -1;
      int result;
      result = sign * a.Position.x.CompareTo(b.Position.x);
      if (result == 0)
      {
        bool aCounter = (a.CounterDirection & damageDirection) > 0;
        bool bCounter = (b.CounterDirection & damageDirection) > 0;
        if (aCounter != bCounter) result = aCounter ? -1 : 1;
      }
      return result;
    };
  }

  public List<Unit> GetUnits(UnitSide side)
  {
    return GetEntities<Unit>().FindAll(unit => unit.Side == side);
  }

  public List<Pickable> GetPickables(Vector2 center, float radius)
  {
    return GetEntities<Pickable>(center, radius);
  }

  public List<Pickable> GetAllPickables()
  {
    return GetEntities<Pickable>();
  }

  public Troll GetSomeTroll(Grid grid)
  {
    var result = GetEntitiesMatchGrid<Troll>(grid);
    if (result.Count > 0)
      return result[0];
    else
      return null;
  }

  /// <summary>
  /// Returns the first troll at grid that has no special ability or whose ability has FinishedCast,
  /// else null.
  /// </summary>
  public Troll GetSomeIdlingTroll(Grid grid)
  {
    var result = GetEntitiesMatchGrid<Troll>(grid);

    for (var i = 0; i < result.Count; ++i)
    {
      var entity = result[i];
      if (!entity.AI.SpecialAbility || entity.AI.SpecialAbility.FinishedCast)
        return entity;
    }
    return null;
  }

  /// <summary>
  /// Reads only the troll flag and ignores terrain, unlike IsReserved; grid must index inside the
  /// array.
  /// </summary>
  public bool IsReservedByTroll(Grid grid)
  {
    return tiles[grid.x, grid.y].Reserved;
  }

  /// <summary>
  /// Scans the window Min..Max; the null desc makes marsh count as blocked.
  /// </summary>
  public List<Grid> GetUnreservedGrids()
  {
    var result = new List<Grid>();
    var min = field.Min;
    var max = field.Max;
    for (var x = min.x; x <= max.x; ++x)
    {
      for (var y = min.y; y <= max.y; ++y)
      {
        var grid = tiles[x, y].Grid;
        if (!IsReserved(grid, null))
          result.Add(grid);
      }
    }

    return result;
  }

  /// <summary>
  /// A cell is blocked when a troll reserved it or its terrain is one of the listed properties;
  /// marsh blocks unless the desc is MarshFriendly. A null tile returns false.
  /// </summary>
  public bool IsReserved(Grid grid, UnitDesc unitDesc)
  {
    var tile = tiles[grid.x, grid.y];
    if (tile == null)
      return false;

    if (tile.Reserved
      || tile.Property == TileProperty.Boulder
      || tile.Property == TileProperty.Spring
      || ((unitDesc == null || !unitDesc.MarshFriendly) && tile.Property == TileProperty.Marsh)
      || tile.Property == TileProperty.Blocker
      || tile.Property == TileProperty.Ambush
      || tile.Property == TileProperty.Flowers
      || tile.Property == TileProperty.Poles
      || tile.Property == TileProperty.Loki
      || tile.Property == TileProperty.Lava)
      return true;

    return false;
  }

  /// <summary>
  /// Tests only the target anchor cell for this troll's desc. The old footprint is cleared before
  /// ReservedGrid changes, so ClearReserved still sees the old anchor.
  /// </summary>
  public void Reserve(Grid grid, Troll troll)
  {
    if (!IsReserved(grid, troll.Desc))
    {
      ClearReserved(troll);
      troll.ReservedGrid = grid;
      FillReserved(troll);
    }
  }

  /// <summary>
  /// Each troll reserves the other's current Grid. Both footprints are cleared before either is
  /// filled, so where they overlap, clearing one cannot wipe cells the other just flagged.
  /// </summary>
  public void SwapTrolls(Troll trollA, Troll trollB)
  {
    ClearReserved(trollA);
    ClearReserved(trollB);

    trollA.ReservedGrid = trollB.Grid;
    trollB.ReservedGrid = trollA.Grid;

    FillReserved(trollA);
    FillReserved(trollB);
  }

  public Tile GetTile(Grid grid)
  {
    if (!field.Contains(grid))
      return null;
    return tiles[grid.x, grid.y];
  }

  /// <summary>
  /// Each endpoint is clamped into the field independently.
  /// </summary>
  public Range ClampRange(Range range)
  {
    return new Range()
    {
      Start = field.Clamp(range.Start),
      End = field.Clamp(range.End)
    };
  }

  /// <summary>
  /// Every Boulder tile in the window whose Bounds does not contain Start is linecast against the
  /// segment as shortened so far, and End takes the point Linecast writes. Tiles are visited in
  /// x-then-y order.
  /// </summary>
  public Range ClipRange(Range range)
  {
    Range deltaRange;
    deltaRange = new Range();
    deltaRange.Start = range.Start;
    deltaRange.End = range.End;
    var min = field.Min;
    var max = field.Max;
    for (var x = min.x; x <= max.x; ++x)
      for (var y = min.y; y <= max.y; ++y)
        if (tiles[x, y].Property == TileProperty.Boulder && !tiles[x, y].Bounds.Contains(deltaRange.Start))
        {
          Vector2 point;
          RectHelper.Linecast(tiles[x, y].Bounds, deltaRange, out point);
          deltaRange.End = point;
        }
    return deltaRange;
  }

  /// <summary>
  /// Adds one per covered cell, so overlapping calls stack; cells outside the field are skipped.
  /// </summary>
  public void SetArea(AreaType type, Grid min, Grid max)
  {
    int[,] area = areas[(int)type];
    for (int x = min.x; x <= max.x; ++x)
      for (int y = min.y; y <= max.y; ++y)
        if (field.Contains(new Grid(x, y)))
          area[x, y]++;
  }

  /// <summary>
  /// Undoes one SetArea: where two Heal areas cover a cell, one ResetArea leaves 1 and IsArea stays
  /// true.
  /// </summary>
  public void ResetArea(AreaType type, Grid min, Grid max)
  {
    int[,] area = areas[(int)type];
    for (int x = min.x; x <= max.x; ++x)
      for (int y = min.y; y <= max.y; ++y)
        if (field.Contains(new Grid(x, y)))
          area[x, y]--;
  }

  public bool IsArea(AreaType type, Grid grid)
  {
    int[,] area = areas[(int)type];
    if (field.Contains(grid))
      return area[grid.x, grid.y] > 0;
    else
      return false;
  }

  /// <summary>
  /// Destroys each entity's shadow and auras, then pools projectiles and pickables and destroys
  /// every other entity's object. Corpses and effects are destroyed only while their Unity object
  /// still exists.
  /// </summary>
  public void Clear()
  {
    for (var i = 0; i < entities.Count; ++i)
    {
      var entity = entities[i];
      if (entity != null)
      {
        entity.DestroyShadowAndAuras();
        if (entity is Projectile)
          PoolService.Put(entity.Desc.Prefab, entity.GameObject);
        else if (entity is Pickable)
          PoolService.Put(entity.Desc.Prefab, entity.GameObject);
        else
          PoolService.Destroy(entity.gameObject);
      }
    }

    entities.Clear();
    units.Clear();

    var max = field.Max;
    for (var x = 0; x <= max.x; ++x)
    {
      for (var y = 0; y <= max.y; ++y)
      {
        if (tiles[x, y] != null)
          tiles[x, y].OnDestroy();
      }
    }

    for (var i = 0; i < corpses.Count; ++i)
      if (corpses[i])
        PoolService.Destroy(corpses[i]);
    corpses.Clear();

    for (var i = 0; i < effects.Count; ++i)
      if (effects[i])
        PoolService.Destroy(effects[i]);
    effects.Clear();
  }

  /// <summary>
  /// A property listed twice adds each matching tile twice.
  /// </summary>
  public List<Tile> GetTiles(Grid min, Grid max, params TileProperty[] matchProperty)
  {
    var result = new List<Tile>();
    for (var x = min.x; x <= max.x; ++x)
      for (var y = min.y; y <= max.y; ++y)
      {
        var tile = GetTile(new Grid(x, y));
        for (var i = 0; i < matchProperty.Length; ++i)
          if (tile.Property == matchProperty[i])
            result.Add(tile);
      }

    return result;
  }

  /// <summary>
  /// First Loki tile in x-then-y order over the window, or null.
  /// </summary>
  public Tile GetLoki()
  {
    var result = GetTiles(field.Min, field.Max, TileProperty.Loki);
    if (result.Count == 0)
      return null;
    return result[0];
  }

  public List<Tile> GetAmbushes()
  {
    return GetTiles(field.Min, field.Max, TileProperty.Ambush);
  }

  public void AddEffect(GameObject effect)
  {
    effects.Add(effect);
  }

  /// <summary>
  /// Only stops tracking; the object is not destroyed.
  /// </summary>
  public void RemoveEffect(GameObject effect)
  {
    effects.Remove(effect);
  }
}
