/*
 * On cast, spawns a pooled effect at the target point with front depth. The target point takes the
 * target's x and the centre y of its grid row. If a marker prefab is set, a ground marker sized to
 * the ice diameter is shown there and released after ShowMarkerTime. OnDestroy releases only the
 * effect, since the marker is not stored.
 */
using UnityEngine;

public class FimbulwinterVisual : Visual
{
    public GameObject Effect;
    public GameObject Marker;
    public float ShowMarkerTime;

	private GameObject effect;

    public override void DoCast( Ability ability )
    {
        Vector2 gridCenter = PausableSingleton<Stage>.Instance.Field.ToWorld( ability.Args.Grid );
        Vector2 endPoint = new Vector2( ability.Args.Position.x, gridCenter.y );        

        if( Marker != null )
        {
            var marker = (GameObject)PoolService.Instantiate( Marker );
            marker.transform.position = endPoint;
            marker.transform.localScale = Vector3.one * ( (FimbulwinterSpellDesc)ability.Desc ).IceRadius * 2.0f;
            marker.transform.SetZ( ZSorter.GetBackLayerZ( ability.Args.Grid.y ) );
            PoolService.Destroy( marker, ShowMarkerTime );
        }

        effect = (GameObject)PoolService.Instantiate( Effect );
        effect.transform.position = endPoint;
        effect.transform.SetZ( ZSorter.GetFrontZ() );
    }

    private void OnDestroy()
    {
        PoolService.Destroy( effect );
    }
}
