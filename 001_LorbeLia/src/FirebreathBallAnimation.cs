/*
 * Moves a fire ball along local X at Speed, starting from StartX. As it goes, it stretches its Y
 * scale from StartScale to EndScale and fades alpha in and out by its progress from StartX to
 * EndX. Once it passes EndX it destroys itself. OnDestroy raises Dead so an owner can drop it,
 * then destroys its material copy.
 */
using UnityEngine;
using System;

public class FirebreathBallAnimation : PausableBehaviour
{	
	public event Action<FirebreathBallAnimation> Dead;
	public float Speed;
	public float StartScale;
	public float EndScale;
	public float FadeInPosition;
	public float FadeOutPosition;
	
	[HideInInspector] public float StartX;
	[HideInInspector] public float EndX;
	
	private Material material;
	private Color color;

	public override void Awake()
	{
		base.Awake();
		// Scale stays zero until the first update sets it, so nothing shows before Start places
		// the ball at StartX.
		Transform.localScale = Vector3.zero;
	}
	
	private void Start()
	{
		material = GetComponentInChildren<Renderer>().material;
		color = material.color;

		Transform.localPosition = new Vector3(StartX, 0f, 0f);
	}
	
	protected override void PausableUpdate()
	{
		Transform.localPosition += Vector3.right * Speed * Time.deltaTime;
		// Progress runs from 0 to 1. For example, with StartX 0, EndX 2 and x at 0.5, lerp is
		// 0.25.
		float lerp = Mathf.InverseLerp(StartX, EndX, Transform.localPosition.x);
		
		Transform.localScale = new Vector3(1f, Mathf.Lerp(StartScale, EndScale, lerp), 1f);
		
		if (lerp < FadeInPosition)
			color.a = Mathf.Lerp(0f, 1f, lerp/FadeInPosition);
		else if (lerp > FadeOutPosition)
			color.a = Mathf.Lerp(1f, 0f, (lerp-FadeOutPosition)/(1f-FadeOutPosition));
		else
			color.a = 1f;
		material.color = color;
		
		if (Transform.localPosition.x > EndX)
		{
			PoolService.Destroy(GameObject);
		}
	}
	
	private void OnDestroy()
	{
		if (Dead!=null)
			Dead(this);
		
		PoolService.Destroy(material);
	}
}
