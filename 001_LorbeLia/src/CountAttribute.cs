using System;
using UnityEngine;

/// <summary>
/// Marks a field that holds a count of something rather than an amount, with the type that owns
/// it and the type of the count.
/// </summary>
public class CountAttribute : PropertyAttribute
{
	public CountAttribute(Type ownerType, Type valueType)
	{
		OwnerType = ownerType;
		ValueType = valueType;
	}

	public Type OwnerType { get; set; }

	public Type ValueType { get; set; }
}
