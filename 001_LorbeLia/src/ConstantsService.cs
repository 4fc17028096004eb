/*
 * Holds a serialized Constants object and exposes it through a settable property.
 */
using UnityEngine;

public class ConstantsService : Singleton<ConstantsService>
{
	[SerializeField] private Constants constants;

	public Constants Constants
	{
		get { return constants; }
		set { constants = value; }
	}
}
