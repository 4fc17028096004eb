/*
 * Serialized unit placement at X, Y with a health fraction; LevelDesc counts those marked
 * Protected.
 */
using System;

[System.Serializable]
public class PreSpawnedUnit
{
	public UnitDesc Desc;
	public float HealthPercent = 1.0f;
	public int X;
	public int Y;
	public bool Protected = false;
}
