/*
 * Component whose Start and Update are empty, so it does nothing at runtime.
 */
using UnityEngine;

internal class LorvoliaTest : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
