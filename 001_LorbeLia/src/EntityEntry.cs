/*
 * Base for mystery outcomes that, after the base effect plays, spawn the configured EntityDesc at
 * the mystery pickable's grid cell through the shared Stage instance.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class EntityEntry : MysteryEntry
{
	[RequiredField]
	[SerializeField]
	private EntityDesc entity;

	public EntityDesc Entity
	{
		get { return entity; }
		set { entity = value; }
	}

	public override void PerformAction(Pickable mystery, Stage stage)
	{
		base.PerformAction(mystery, stage);

		if (Entity != null)
		{
			PausableSingleton<Stage>.Instance.CreateEntity(mystery.Grid, this.Entity);
		}
	}

	/// <summary>
	/// An entry with no entity reports invalid; if run anyway it plays the effect and spawns
	/// nothing.
	/// </summary>
	public override bool IsValid
	{
		get
		{
			return Entity != null;
		}
	}
}
