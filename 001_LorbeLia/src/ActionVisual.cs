/*
 * Drives a unit's single ability animation and the effects attached to it through the ability's
 * phases. DoCast plays the cast effect and any sound, and starts the clip at a speed that lands
 * ActionFrame on the action moment. DoAction plays the action effect and a pooled impact effect
 * offset along the ability's facing. DoFinish and DoInterrupt reuse the action stored by DoCast,
 * and DoCooldown can mark the animation tired until the ability is ready again.
 */
using System.Collections;
using UnityEngine;

public class ActionVisual : Visual
{
    public int ActionFrame;
    public AnimationClip Clip;
    public bool TiredOnCooldown;

    public Effect CastEffect;
    public PlayEffectMode CastEffectMode;

    public Effect ActionEffect;
    public PlayEffectMode ActionEffectMode;

    [Audio( null )]
    public string audioItemName;

    public float ImpactOffset;
    public GameObject ImpactEffectPrefab;
    public float ImpactEffectDuration;

    private PausableAnimation.Action action;
    private PausableAnimation animation;

    public override void Awake()
    {
        base.Awake();
        animation = GetComponent<PausableAnimation>();
    }

    public override void DoCast( Ability ability )
    {
        if( CastEffect.Prefab )
        {
            Play( CastEffect, CastEffectMode, ability.Args );
        }
        action = animation.Play( Clip );
        // ActionFrame is read at 30 frames per second: frame 24 is 0.8 s into the clip, and with
        // ChargeUp plus Duration of 0.4 s the clip runs at speed 2.
        action.Speed = ActionFrame / 30f / ( ability.Desc.ChargeUp + ability.Desc.Duration );
        action.Ability = ability;
        if( !string.IsNullOrEmpty( audioItemName ) )
        {
            Singleton<Sound>.Instance.Play( audioItemName );
        }
    }

    public override void DoAction( Ability ability )
    {
        base.DoAction( ability );
        if( ActionEffect.Prefab )
        {
            Play( ActionEffect, ActionEffectMode, ability.Args );
        }
        if( ImpactEffectPrefab )
        {
            var facing = ability.Unit.GetAbilityFacing( ability.Desc.Direction );
            var instance = (GameObject)PoolService.Instantiate( ImpactEffectPrefab );
            // The offset is mirrored by facing: an ImpactOffset of 0.5 places the effect 0.5 to
            // the right of the parent when facing right, and 0.5 to the left otherwise.
            instance.transform.position = Transform.parent.position 
                + new Vector3( ImpactOffset, 0f ) * ( facing == Facing.Right ? 1f : -1f );
            // A duration of zero or less schedules no release here.
            if( ImpactEffectDuration > 0 )
            {
                PoolService.Destroy( instance, ImpactEffectDuration );
            }
        }
    }

    public override void DoFinish( Ability ability )
    {
        if( action != null )
        {
            // Spreads the clip time that is left over FinishTime: 0.6 s left with a FinishTime of
            // 0.3 gives speed 2.
            action.Speed = ( action.State.length - action.State.time ) / ability.Desc.FinishTime;
        }
    }

    public override void DoInterrupt( Ability ability )
    {
        if( animation.IsPlaying( action.State.clip ) )
        {
            animation.Stop();
        }
    }

    public override void DoCooldown( Ability ability )
    {
        if( TiredOnCooldown )
        {
            StartPausableCoroutine( PlayCooldown( ability ) );
        }
    }

    private IEnumerator PlayCooldown( Ability ability )
    {
        animation.Tired = true;
        // Polls once per frame, so Tired stays set until the ability reports ready.
        while( !ability.IsReady )
        {
            yield return null;
        }
        animation.Tired = false;
    }
}
