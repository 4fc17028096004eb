using UnityEngine;

public class FireVisual : Visual
{
    public GameObject Effect;
    public GameObject Marker;
    public float ShowMarkerTime;

    private GameObject effect;
    private GameObject marker;

    public override void DoCast( Ability ability )
    {
        Vector2 gridCenter = PausableSingleton<Stage>.Instance.Field.ToWorld( ability.Args.Grid );
        // The point uses the target's x but the centre y of its grid row, so the visuals line up
        // with the row.
        Vector2 endPoint = new Vector2( ability.Args.Position.x, gridCenter.y );

        if( Marker != null )
        {
            marker = (GameObject)PoolService.Instantiate( Marker );
            marker.transform.position = endPoint;
            // InnerRadius times two gives the marker's full width, so the descriptor must be a
            // FireSpellDesc.
            marker.transform.localScale = Vector3.one * ( (FireSpellDesc)ability.Desc ).InnerRadius * 2.0f;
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
        PoolService.Destroy( marker );
    }
}
