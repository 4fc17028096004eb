/*
 * Spawns a lightning strike at a position chosen by Desc.TargetMode and gives it the caster's
 * side. HordePower strikes a random Viking's grid. HitChance strikes a random unit's grid with
 * probability AccurateHitChance. Both fall back to GetRandomEmptyGrid. RandomTile picks any grid
 * in the GridMin to GridMax rectangle. Targeted uses Args.Position and also reports the grid as a
 * multiplayer event when that is enabled.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

    public class LightningAbility : Ability
    {
        public LightningAbility()
        {
        }

        public LightningAbilityDesc Desc
        {
            get { return base.Desc as LightningAbilityDesc; }
        }

        public override bool IsValid(AbilityArgs args)
        {
            if (!base.IsValid(args))
            {
                return false;
            }

            // A Troll caster is valid only when the requested grid differs from its own grid; any
            // other unit needs only base validity.
            return !(Unit is Troll) || !Unit.Grid.Equals(args.Grid);
        }

        private Grid GetRandomEmptyGrid()
        {
            List<Grid> availableGrids = Stage.Instance.Registry.GetUnreservedGrids();
            // Drops the unreserved grids that lie outside the inclusive GridMin to GridMax
            // rectangle.
            availableGrids.RemoveAll(e => e.x > Desc.GridMax.x || e.x < Desc.GridMin.x || e.y > Desc.GridMax.y || e.y < Desc.GridMin.y);

            if (availableGrids.Count > 0)
            {
                return availableGrids[Random.Range(0, availableGrids.Count)];
            }

            // When no unreserved grid is left, a possibly reserved grid is picked instead. The +1
            // is needed because integer Random.Range excludes its upper bound, so GridMin.x 0 and
            // GridMax.x 4 give x values 0 through 4.
            return new Grid(Random.Range(Desc.GridMin.x, Desc.GridMax.x + 1), Random.Range(Desc.GridMin.y, Desc.GridMax.y + 1));
        }

        protected override void DoAction()
        {
            base.DoAction();

            Vector2 spawnPosition = Vector2.zero;
            switch (Desc.TargetMode)
            {
                case LightningAbilityDesc.Mode.HordePower:
                    List<Viking> targets = Stage.Instance.Registry.GetUnits<Viking>();
                    Grid targetGrid;
                    if (targets.Count > 0)
                    {
                        Viking target = targets[Random.Range(0, targets.Count)];
                        targetGrid = target.Grid;
                    }
                    else
                    {
                        targetGrid = GetRandomEmptyGrid();
                    }

                    spawnPosition = Stage.Instance.Field.ToWorld(targetGrid);
                    break;
                case LightningAbilityDesc.Mode.HitChance:
                    // Random.value lies in 0 to 1, so an AccurateHitChance of 0.3 aims at a unit
                    // about 30 percent of the time. When no units are returned, it never aims at a
                    // unit.
                    bool isAccurateHit = Random.value <= Desc.AccurateHitChance;
                    List<Unit> units = GetUnits();
                    Grid serverGrid;
                    if (isAccurateHit && units.Count > 0)
                    {

                        Unit target = units[Random.Range(0, units.Count)];
                        serverGrid = target.Grid;
                    }
                    else
                    {
                        serverGrid = GetRandomEmptyGrid();
                    }
                        
                    spawnPosition = Stage.Instance.Field.ToWorld(serverGrid);
                    break;
                case LightningAbilityDesc.Mode.RandomTile:
                    Grid grid = new Grid(Random.Range(Desc.GridMin.x, Desc.GridMax.x + 1), Random.Range(Desc.GridMin.y, Desc.GridMax.y + 1));
                    spawnPosition = Stage.Instance.Field.ToWorld(grid);
                    break;
                case LightningAbilityDesc.Mode.Targeted:
                    spawnPosition = Args.Position;
                    // The event is sent only while a multiplayer game is running, and it carries
                    // the ability name and Args.Grid, not the world position.
                    if (Desc.Multiplayer && MultiplayerLevel.Instance.Game != null)
                    {
                        MultiplayerLevel.Instance.AddEvent(new MultiplayerGame.GameEvent
                        {
                            Name = Desc.Name,
                            X = Args.Grid.x,
                            Y = Args.Grid.y
                        });
                    }
                    break;
            }

            Lightning lightning = Stage.Instance.AddLightning(spawnPosition, Desc.Lightning, this);
            // AddLightning may return null, and when there is no caster the lightning's Side is
            // left unchanged.
            if (lightning != null && Unit != null)
            {
                lightning.Side = Unit.Side;
            }
            
        }
    }
