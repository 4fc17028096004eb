/// <summary>
/// Spawns a wave from a copy of the desc's spawn block, so the desc itself is left unchanged. The
/// iteration count passed starts at 0 and rises after each summon. With SpawnOnMyLane, every lane
/// except the unit's own is disabled: five lanes and the unit in lane 2 give [true, true, false,
/// true, true].
/// </summary>
public class SummonAbility : Ability
{
    private int iteration;

    public SummonAbility() { }

    public SummonAbilityDesc Desc
    {
        get { return base.Desc as SummonAbilityDesc; }
    }

    protected override void DoAction()
    {
        base.DoAction();

        SpawnBlockDesc spawnBlock = this.Desc.SpawnBlock.Clone();

        if (this.Desc.SpawnOnMyLane)
        {
            spawnBlock.DisabledLanes = new bool[Stage.Instance.Field.Size.y];

            for (int i = 0; i < Stage.Instance.Field.Size.y; i++)
            {
                if (i != this.Unit.Grid.y)
                {
                    spawnBlock.DisabledLanes[i] = true;
                }
            }
        }

        Stage.Instance.SpawnWave(spawnBlock, this.iteration);
        this.iteration++;
    }
}
