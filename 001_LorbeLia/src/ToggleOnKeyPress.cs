/*
 * Each frame, for every listed key released in that frame, flips the active state of every listed
 * object; two listed keys released together flip each object twice and leave it unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class ToggleOnKeyPress : MonoBehaviour
{
	[SerializeField] private List<KeyCode> keyCodes;
	[SerializeField] private List<GameObject> gameObjects;

	public List<KeyCode> KeyCodes { get { return keyCodes; } set { keyCodes = value; } }
	public List<GameObject> GameObjects  { get { return gameObjects; } set { gameObjects = value; } }
	
	public void Update()
	{
		for (var i = 0; i < keyCodes.Count; i++)
		{
			var keyCode = keyCodes[i];

			if (Input.GetKeyUp(keyCode))
			{
				for (var j = 0; j < GameObjects.Count; j++)
				{
					var gameObject = GameObjects[j];

					NGUITools.SetActive(gameObject, !gameObject.activeSelf);
				}
			}
		}
	}
}
