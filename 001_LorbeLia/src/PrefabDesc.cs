/*
 * Base description pairing a prefab reference and name with a directory each subclass supplies.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class PrefabDesc : Desc
{
	public GameObject Prefab;
	public string PrefabName;

	public abstract string PrefabDir { get; }
}
