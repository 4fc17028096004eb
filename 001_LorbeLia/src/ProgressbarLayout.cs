using UnityEngine;

/// <summary>
/// Component with no behaviour of its own; Start and Update are empty.
/// </summary>
public class ProgressbarLayout : MonoBehaviour 
{ 

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	 
	}
}
