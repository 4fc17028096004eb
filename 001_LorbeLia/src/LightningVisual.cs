/*
 * Drives a caster animation, optional cloud particles and a sound through an ability's phases.
 * When a Clouds prefab is set, Awake spawns one cloud object at a height taken from the screen.
 * DoCast starts the clip, the cloud animators and the sound, and DoFinish and DoInterrupt stop the
 * cloud animators. DoCooldown can keep the animation tired until the ability is ready again.
 */
using UnityEngine;
using System.Collections;

public class LightningVisual : Visual
{
	public float CloudScreenHeight;
	
	public GameObject Clouds;

	public int ActionFrame;

	public AnimationClip Clip;

	public bool TiredOnCooldown;

	[Audio] public string AudioItemName;
	
	GameObject clouds;
	PausableAnimation animation;

	float cloudHeight;

	public override void Awake()
	{
		base.Awake();

		animation = GetComponent<PausableAnimation>();
		
		if (Clouds)
		{
			clouds = PoolService.Instantiate(Clouds) as GameObject;
			
			// Only the y of the converted point is used, e.g. CloudScreenHeight 0.8 on a
			// 600-pixel-high view gives a point 480 pixels up.
			var pos = new Vector2(Camera.main.pixelWidth, Camera.main.pixelHeight * CloudScreenHeight);
			cloudHeight = Camera.main.ScreenToWorldPoint(pos).y;
		
			clouds.transform.position = new Vector3(0, cloudHeight, 0);
		}
	}
	
	public override void DoCast(Ability ability)
	{
		var action = animation.Play(Clip);
		// Speed is ActionFrame / 30 divided by ChargeUp + Duration, e.g. ActionFrame 15, ChargeUp
		// 0.3 and Duration 0.2 give 15 / 30 / 0.5 = 1.
		action.Speed = 1f * ActionFrame / 30f / (ability.Desc.ChargeUp + ability.Desc.Duration);
		
		if(Clouds){
			var cloudParticles = clouds.GetComponentsInChildren<TiledTextureAnimator>();
			foreach(var cloud in cloudParticles){
                cloud.Play();
            }
		}
		
		if(!string.IsNullOrEmpty(AudioItemName)){
        	Singleton<Sound>.Instance.Play(AudioItemName);
		}
	}

	public override void DoAction(Ability ability)
	{
	}

	public override void DoFinish(Ability ability)
	{
		if(Clouds){
			var cloudParticles = clouds.GetComponentsInChildren<TiledTextureAnimator>();
			foreach(var cloud in cloudParticles){
				cloud.Stop();
            }
		}
	}

	public override void DoInterrupt(Ability ability)
	{
		DoFinish(ability);
	}

	public void OnDestroy()
	{
		if(clouds)
		{
			clouds.AddComponent<FadeInOut>().FadingLength = 2f;
		}
	}

	public override void DoCooldown(Ability ability)
	{
		if (TiredOnCooldown)
		{
			StartPausableCoroutine(PlayCooldown(ability));
		}
	}

	IEnumerator PlayCooldown(Ability ability)
	{
		animation.Tired = true;

		while (!ability.IsReady)
		{
			yield return null;
		}

		animation.Tired = false;
	}
}
