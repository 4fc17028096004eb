/*
 * Moves Meteor down a quadratic curve onto this object's position over ImpactDelay seconds, then
 * triggers the impact once.
 */
using UnityEngine;

public class MeteorEffect : MonoBehaviour 
{
	public float ImpactDelay;
	public float SpeedScale;
	public GameObject Meteor;
	public GameObject ImpactEffect;
	
	private bool impactTriggered;
	private float time;
	
	void Awake()
	{
        PositionMeteor();
		Meteor.SetActive(true);
	}
	
	void PositionMeteor()
	{
        var pos = gameObject.transform.position;
        // Start height: with ImpactDelay 1 and SpeedScale 1, the meteor starts 9.81 above and
        // reaches pos.y exactly when time equals ImpactDelay.
        var addY = 9.81f * ImpactDelay * ImpactDelay * SpeedScale;

        TransformHelper.SetXY(Meteor.transform, new Vector2(pos.x, pos.y + addY - 9.81f * time * time * SpeedScale));
    }
	
	void Update() 
	{
		if(!impactTriggered)
		{
			time += Time.deltaTime;
			
			// Clamping keeps the last frame on pos.y instead of overshooting below it.
			if(time > ImpactDelay)
				time = ImpactDelay;
			
			PositionMeteor();
			
			if(time >= ImpactDelay)
				Impact();
		}
	}
	
	void Impact() 
	{
		ImpactEffect.SetActive(true);

        Meteor.AddComponent<FadeInOut>().FadingLength = 0.2f;
		
		impactTriggered = true;
	}
	
	void OnDestroy()
	{
	}
}
