/*
 * Spawns a pooled effect at the ability's target when the ability acts, placed at the back depth
 * of the target's grid row. It releases the effect at once on interrupt, two seconds after finish,
 * or when this component is destroyed.
 */
using UnityEngine;

public class BlackHoleVisual : Visual
{
    public GameObject Prefab;

    private GameObject instance;

    public override void DoAction( Ability ability )
    {
        instance = (GameObject)PoolService.Instantiate( Prefab );
        instance.transform.SetXY( ability.Args.Target.Position );
        instance.transform.SetZ( ZSorter.GetBackLayerZ( ability.Args.Target.Grid.y ) );
    }

    public override void DoInterrupt( Ability ability )
    {
        PoolService.Destroy( instance );
    }

    public override void DoFinish( Ability ability )
    {
        PoolService.Destroy( instance, 2 );
    }

    private void OnDestroy()
    {
        PoolService.Destroy( instance );
    }
}
