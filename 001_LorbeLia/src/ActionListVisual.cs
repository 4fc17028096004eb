/*
 * Plays one of several animation clips for an ability, sped up so that the clip's action frame
 * lands when the ability's charge-up and duration end. DoCast picks the clip and keeps the playing
 * action. DoFinish later speeds that action up and DoInterrupt stops it, while DoAction spawns a
 * pooled impact effect at the parent's position.
 */
using UnityEngine;

public class ActionListVisual : Visual
{
    public int[] ActionFrames;
    public AnimationClip[] Clips;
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
        // A negative Args.Index picks a random clip. Any other index selects the entries at the
        // same position in Clips and ActionFrames.
        int index = ability.Args.Index < 0 ? Random.Range( 0, Clips.Length ) : ability.Args.Index;
        AnimationClip clip = Clips[index];
        int actionFrame = ActionFrames[index];
        action = animation.Play( clip );
        // Frames count at 30 per second: frame 15 is 0.5 s into the clip, so a ChargeUp plus
        // Duration of 0.25 s gives speed 2.
        action.Speed = actionFrame / 30f / ( ability.Desc.ChargeUp + ability.Desc.Duration );
    }

    public override void DoAction( Ability ability )
    {
        base.DoAction( ability );
        if( ImpactEffectPrefab )
        {
            var instance = (GameObject)PoolService.Instantiate( ImpactEffectPrefab );
            instance.transform.position = Transform.parent.position;
            PoolService.Destroy( instance, ImpactEffectDuration );
        }
    }

    public override void DoFinish( Ability ability )
    {
        if( action != null )
        {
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
}
