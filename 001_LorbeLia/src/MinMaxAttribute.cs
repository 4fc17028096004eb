/*
 * Vector label attribute that passes the fixed labels Min and Max to its base.
 */
using UnityEngine;

public class MinMaxAttribute : VectorLabelAttribute
{
	public MinMaxAttribute() :
		base("Min", "Max")
	{ }
}
