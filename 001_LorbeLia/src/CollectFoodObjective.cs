/// <summary>
/// Marks the objective a success once the level's collected food reaches or exceeds the stage's win
/// resource amount.
/// </summary>
public class CollectFoodObjective : Objective
{
    public new CollectFoodObjectiveDesc Desc
    {
        get { return (CollectFoodObjectiveDesc)base.Desc; }
    }

    protected override void DoCheck()
    {
        if (Singleton<LevelStats>.Instance.CollectedFood >= Stage.Instance.Level.WinResourcesAmount)
        {
            State = ObjectiveState.Success;
        }
    }
}
