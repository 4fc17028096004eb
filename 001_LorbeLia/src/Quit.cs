/*
 * Quits the application when this object is clicked.
 */
using UnityEngine;

public class Quit : MonoBehaviour
{
	private void OnClick()
	{
		Application.Quit();
	}
}
