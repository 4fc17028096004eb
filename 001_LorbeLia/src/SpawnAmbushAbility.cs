/// <summary>
/// On action, asks the stage to spawn Desc.Count ambushes, with 0 as the first argument.
/// </summary>
public class SpawnAmbushAbility : Ability
{
    public SpawnAmbushAbility() { }

    public SpawnAmbushAbilityDesc Desc
    {
        get { return base.Desc as SpawnAmbushAbilityDesc; }
    }

    protected override void DoAction()
    {
        base.DoAction();

        Stage.Instance.SpawnAmbushes(0f, this.Desc.Count);
    }
}
