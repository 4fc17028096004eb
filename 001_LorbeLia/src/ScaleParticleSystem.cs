/*
 * Every frame, sets each listed particle system's start size to its size recorded at Start
 * multiplied by a chosen transform's x scale.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScaleParticleSystem : MonoBehaviour
{
	[SerializeField]
	private List<ParticleSystem> systems;

	[SerializeField]
	private Transform scale;

	private List<float> startSizes = new List<float>();

	public void Start()
	{
		for (int i = 0; i < this.systems.Count; i++)
		{
			ParticleSystem particleSystem = this.systems[i];
			this.startSizes.Add(particleSystem.startSize);
		}
	}

	public void Update()
	{
		for (int i = 0; i < this.systems.Count; i++)
		{
			ParticleSystem particleSystem = this.systems[i];
			// For example, a recorded size of 2 and an x scale of 0.5 give a start size of 1.
			particleSystem.startSize = this.scale.localScale.x * this.startSizes[i];
		}
	}
}
