/*
 * Plays a unit's death by picking a style from DeathArgs, adjusted by the OnlyRegular and
 * Fireproof flags. Squash and Lightning spawn a pooled effect and remove the root object at once.
 * RunAway, FallUnderground and PileOfAshes run a pausable coroutine that moves or burns the unit
 * before removing it. Any other style swaps head textures, plays the death clip and, unless
 * LeaveCorpse is set, fades the root object. The root is RootObject, or the parent when that is
 * unset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeathAnimation : PausableCoroutineBehaviour
{
    /// <summary>
    /// Seconds the spawned squash and lightning effects live before the pool takes them back.
    /// </summary>
    private const float SquashLifeTime = 5f;
    private const float LightningLifeTime = 2f;

    public bool LeaveCorpse;

	public Renderer Head;
	public Renderer Head2;
	public AnimationClip Clip;
	public Vector2 DieTextureOffset = new Vector2(0f, -0.5f);
	public float Speed = 1f;
	public float Delay;

	[Audio]	
	public string audioItemName;
	public List<Renderer> HideRenderers;
	public GameObject RootObject;
	public bool OnlyRegular;
	public bool Fireproof;
	public GameObject SquashEffect;
	public GameObject DeathEffect;

    private PausableAnimation animation;

    public override void Awake()
    { 
        base.Awake();
        animation = GetComponent<PausableAnimation>();
    }

    private GameObject GetRootObject()
    {
        return RootObject
                   ? RootObject
                   : transform.parent.gameObject;
    }
    
	public void OnDie(DeathArgs args)
	{
		foreach (Renderer rend in HideRenderers)
		{
			rend.enabled = false;
		}

		// OnlyRegular overrides every death type; Fireproof only turns ash deaths into regular
		// ones.
		if (OnlyRegular)
		{
			args.Death = Death.Regular;
		}
		
		if (Fireproof && args.Death == Death.PileOfAshes)
		{
			args.Death = Death.Regular;
		}
		
		switch (args.Death)
		{
			case Death.RunAway:
			StartPausableCoroutine(RunAway(args));
			break;
			
			case Death.FallUnderground:
			StartPausableCoroutine(DoFallUnderground(args));
			break;
			
            case Death.PileOfAshes:
            StartPausableCoroutine(DoBurnOut(args));
                break;

            case Death.Squash:
                // A per-unit SquashEffect takes priority over the shared prefab from Constants.
                CreatePrefab(args, SquashEffect ? SquashEffect : Constants.Instance.SquashPrefab, SquashLifeTime);
                break;
                
            case Death.Lightning:
                CreatePrefab(args, Constants.Instance.LightningDeathPrefab, LightningLifeTime);
                break;

            default:
                if (DeathEffect)
                {
                    PoolService.Instantiate(DeathEffect, args.Unit.Transform.position, Quaternion.identity);
                }

    		if (Head) 
    		{
    			Head.material.mainTextureOffset = DieTextureOffset;
    		}
    		
    		if (Head2) 
    		{
    			Head2.material.mainTextureOffset = DieTextureOffset;
    		}

    			// The fade waits for the clip plus its delay; for example, a 1.5 s clip with Delay
    			// 0.5 fades after 2 s. Without a clip the fade starts at once.
    			float clipLength = 0f;
    			if (Clip)
    			{
    				if (Delay > 0f)
    				{
    					StartPausableCoroutine(DelayedClip(Delay));
    				}
    				else
    				{
    					animation.PlayForever(Clip);
    				}
    				
    				clipLength = Clip.length + Delay;
    			}

            if (!LeaveCorpse)
            {
			    StartPausableCoroutine(DelayedFadeOut(clipLength));
            }

    			break;
		}
		
        // Runs after every branch, so the death sound also plays when the object is removed
        // immediately.
        Singleton<Sound>.Instance.Play(audioItemName);
	}

    /// <summary>
    /// Uses the unit's position when there is a unit, otherwise the grid cell's world point. The
    /// root object is removed even when the prefab is null.
    /// </summary>
    private void CreatePrefab(DeathArgs args, Object prefab, float lifeTime)
    {
        if (prefab != null)
        {
            GameObject effectObject = null;
            Vector2 position = PausableSingleton<Stage>.Instance.Field.ToWorld(args.Grid);
            if (args.Unit)
            {
                position = args.Unit.Position;
            }

            effectObject = PoolService.Instantiate(prefab) as GameObject;
            effectObject.transform.position = position;
            if (args.Death == Death.Lightning)
            {
                // Lightning takes the front-layer depth of its grid row.
                TransformHelper.SetZ(effectObject.transform, ZSorter.GetFrontLayerZ(args.Grid.y));
            }

            PoolService.Destroy(effectObject, lifeTime);
        }

        PoolService.Destroy(GetRootObject());
    }

    private IEnumerator RunAway(DeathArgs args)
    {
        // Faces right and moves at twice the unit's speed until its x passes 10 world units, then
        // is removed.
        args.Unit.Facing = Facing.Right;
        float speed = args.Unit.Desc.Speed*2;
        Transform itemTransform = GetRootObject().transform;
        MoveVisual moveVisual = GetComponent<MoveVisual>();
        float scale = moveVisual.scale;
        float playSpeed = moveVisual.AnimatedSpeed;
        AnimationClip clip = moveVisual.Clip;

        while (itemTransform.position.x < 10f)
        {
            itemTransform.position += Vector3.right*speed*Time.deltaTime;

            var action = animation.Step(clip);
            // Playback speed is the movement speed divided by AnimatedSpeed times scale; for
            // example, speed 2, AnimatedSpeed 1 and scale 0.5 play at 4x.
            action.Speed = speed/(playSpeed*scale);

            yield return null;
        }

        PoolService.Destroy(GetRootObject());
    }

    private IEnumerator DoBurnOut(DeathArgs args)
    {
        Vector2 position = PausableSingleton<Stage>.Instance.Field.ToWorld(args.Grid);
        if (args.Unit)
        {
            position = args.Unit.Transform.position;
        }

        Transform effects = AssetHelper.GetGroup("Effects");
        GameObject burnPrefab = Constants.Instance.BurnOutEffectPrefab;
        AutoPoolParticleSystem burn = PoolService.Get<AutoPoolParticleSystem>(burnPrefab, effects, (Vector3)position, Quaternion.identity, Vector3.one);
        burn.Prefab = burnPrefab;
        TransformHelper.SetZ(burn.transform, ZSorter.GetFrontLayerZ(args.Grid.y));

        GameObject root = GetRootObject();
        // Notifies each script on the root that has an OnBurnOut method before the ash pile
        // appears.
        root.SendMessage("OnBurnOut");

        GameObject pilePrefab = Constants.Instance.PileOfAshesPrefab;
        FadeInOut pile = PoolService.Get<FadeInOut>(pilePrefab, effects, (Vector3)position, Quaternion.identity, Vector3.one);
        pile.Prefab = pilePrefab;
        TransformHelper.SetZ(pile.Transform, ZSorter.GetZ(args.Grid.y, 4f));

        // The body stays one second under the burn effect before removal; the pile is a separate
        // pooled object and stays.
        yield return WaitForSeconds(1f);

        PoolService.Destroy(GetRootObject());
    }
	
	private IEnumerator DoFallUnderground(DeathArgs args)
	{
		// The clip line sits 0.2 world units below the cell's point, so as the unit sinks below,
		// shaders with _ClipBelow hide everything under it.
		float clipBelow = Camera.main.WorldToViewportPoint(PausableSingleton<Stage>.Instance.Field.ToWorld(
				args.Grid) - Vector2.up*0.2f).y;
        foreach (Renderer rend in GetComponentsInChildren<Renderer>())
        {
            if (rend.material.HasProperty("_ClipBelow"))
            {
                rend.material.SetFloat("_ClipBelow", clipBelow);
            }
        }
        yield return WaitForSeconds(0.5f);

		float duration = 2f;
		float time = 0f;
		// After a half-second pause, sinks 4 units per second for 2 seconds, about 8 units in
		// total.
		while(time < duration)
		{
			Transform.position += 4f*Vector3.down*Time.deltaTime;
			time += Time.deltaTime;
			yield return null;
		}
		
        PoolService.Destroy(GetRootObject());
	}
	
	private IEnumerator DelayedClip(float seconds)
	{
		yield return WaitForSeconds(seconds);
		
		animation.PlayForever(Clip);
	}

    private IEnumerator DelayedFadeOut(float seconds)
    {
        if (seconds > 0)
        {
            yield return WaitForSeconds(seconds);
        }

        // LeaveCorpse is checked again after the wait, so setting it meanwhile keeps the body.
        if (!LeaveCorpse)
        {
            GetRootObject().AddComponent<FadeInOut>();
        }
    }
}
