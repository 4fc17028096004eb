/*
 * Spawns and tracks one pooled instance of an effect prefab, either at the anchor or at a given
 * position, and can parent it to the anchor. Its z depth is picked by a ZOrder rule. Every Play
 * overload ends in the four-argument form, which first stops the previous instance, so only one
 * instance is tracked at a time. Stop either sends the instance an OnStopEffect message or returns
 * it to the pool.
 */
using System;
using UnityEngine;

[Serializable]
public class Effect
{
    public enum ZOrder
    {
        InPlace,
        BackInLayer,
        FrontInLayer,
        Back,
        Front
    }

    public GameObject Prefab;
    public Vector3 Offset;

    [RequiredField]
    public Transform Anchor;
    public bool Anchored;
    public ZOrder zOrder;
    public bool SoftStop;

    private GameObject instance;
    /// <summary>
    /// Starts true so that Stop does nothing before the first Play.
    /// </summary>
    private bool stopped = true;

    public bool Playing
    {
        get
        {
            return !stopped;
        }
    }

    public GameObject Play()
    {
        return Play( Prefab );
    }

    public GameObject Play( GameObject prefab )
    {
        if( Anchor == null )
        {
            // This only logs and carries on: the effect then spawns at the world origin with no
            // parent.
            Log.ErrorNullRef( "Effect", "Missing Anchor in effect when spawning " + prefab );
        }

        return Play( prefab,
            Anchor != null ? Anchor.position : Vector3.zero,
            Anchored ? Anchor : null,
            zOrder );
    }

    public GameObject Play( Vector2 position )
    {
        return Play( Prefab, position, Anchored ? Anchor : null, zOrder );
    }

    public GameObject Play( GameObject prefab, Vector3 position, Transform parent, ZOrder zOrder )
    {
        Stop();
        stopped = false;
        this.instance = (GameObject)PoolService.Instantiate( prefab, position + Offset, Quaternion.identity );
        if( parent )
        {
            instance.transform.parent = parent;
            instance.transform.localScale = Vector3.one;
        }
        // InPlace uses position.z without Offset. The layer cases map the position to a grid row
        // and use that row's depth.
        var z = 0f;
        switch( zOrder )
        {
            case ZOrder.InPlace:
                z = position.z;
                break;

            case ZOrder.Back:
                z = ZSorter.GetBackZ();
                break;

            case ZOrder.Front:
                z = ZSorter.GetFrontZ();
                break;

            case ZOrder.BackInLayer:
                var backGrid = PausableSingleton<Stage>.Instance.Field.ToGrid( position );
                z = ZSorter.GetBackLayerZ( backGrid.y );
                break;

            case ZOrder.FrontInLayer:
                var frontGrid = PausableSingleton<Stage>.Instance.Field.ToGrid( position );
                z = ZSorter.GetFrontLayerZ( frontGrid.y );
                break;
        }
        instance.transform.SetZ( z );
        return instance;
    }

    public void Stop()
    {
        if( stopped ) return;

        stopped = true;
        // A soft stop leaves the instance in play and lets it respond to the message.
        if( SoftStop && instance )
        {
            instance.BroadcastMessage( "OnStopEffect" );
        }
        else
        {
            PoolService.Destroy( instance );
        }
    }
}
