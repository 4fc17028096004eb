/*
 * Animates a projectile that drops onto the ability's target point over the charge-up time, with a
 * resizing shadow and a range marker on the ground. DoCast starts the Falling coroutine. Falling
 * spawns the pooled objects, moves the projectile each frame under constant gravity, then plays
 * its death clip, fades it, spawns the impact effect and releases the shadow and marker. OnDestroy
 * releases all three stored objects if the component goes away first.
 */
using System.Collections;
using UnityEngine;

public class FallingVisual : Visual
{
    public GameObject Projectile;
    public GameObject ImpactEffect;
    public GameObject Shadow;
    public GameObject Marker;
    public float ShadowSizeFrom;
    public float ShadowSizeTo;
    public AnimationClip Die;

    private GameObject projectile;
    private GameObject marker;
    private GameObject shadow;

    public override void DoCast( Ability ability )
    {
        StartPausableCoroutine( Falling( ability ) );
    }

    private IEnumerator Falling( Ability ability )
    {
        // The start height makes a free fall at 9.81 land exactly at ChargeUp: with a ChargeUp of
        // 1 s, h0 is 4.905, and the height above the end point reaches zero at t = 1.
        float h0 = 9.81f * ability.Desc.ChargeUp * ability.Desc.ChargeUp / 2f;
        Vector2 gridCenter = PausableSingleton<Stage>.Instance.Field.ToWorld( ability.Args.Grid );
        Vector2 endPoint = new Vector2( ability.Args.Position.x, gridCenter.y );

        projectile = (GameObject)PoolService.Instantiate( Projectile );
        projectile.transform.SetZ( ZSorter.GetFrontLayerZ( ability.Args.Grid.y ) );
        shadow = (GameObject)PoolService.Instantiate( Shadow );
        shadow.transform.position = endPoint;
        marker = (GameObject)PoolService.Instantiate( Marker );
        marker.transform.position = endPoint;
        // The marker's width equals the attack range, so the descriptor must be an
        // AttackAbilityDesc.
        marker.transform.localScale = new Vector3( ( (AttackAbilityDesc)ability.Desc ).Range, 1f, 1f );
        marker.transform.SetZ( ZSorter.GetBackLayerZ( ability.Args.Grid.y ) );

        float time = 0;
        while( time < ability.Desc.ChargeUp )
        {
            projectile.transform.SetXY( new Vector2( endPoint.x,
                endPoint.y + h0 - 9.81f * time * time / 2f ) );
            shadow.transform.localScale = Vector3.one * Mathf.Lerp( ShadowSizeFrom, ShadowSizeTo,
                time / ability.Desc.ChargeUp );
            time += Time.deltaTime;
            yield return null;
        }

        projectile.transform.SetXY( endPoint );
        projectile.GetComponentInChildren<Animation>().Play( Die.name );
        projectile.AddComponent<FadeInOut>().FadingLength = 0.5f;
        PoolService.Instantiate( ImpactEffect, projectile.transform.position, Quaternion.identity );
        PoolService.Destroy( shadow );
        PoolService.Destroy( marker );
    }

    private void OnDestroy()
    {
        PoolService.Destroy( projectile );
        PoolService.Destroy( marker );
        PoolService.Destroy( shadow );
    }
}
