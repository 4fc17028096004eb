using System;
using UnityEngine;

/// <summary>
/// Marks a string (or a list of strings) that names an audio item. On a list, IndexType is the enum
/// whose values index it, as with one sound per LorbeLia.Environment.
/// </summary>
public class AudioAttribute : PropertyAttribute
{
	public AudioAttribute()
	{
	}

	public AudioAttribute(Type indexType)
	{
		IndexType = indexType;
	}

	public Type IndexType { get; set; }
}
