/*
 * Stretches this object between two transforms every frame. It sits at their midpoint, turns along
 * the line between them, and sets its x scale to their distance. The texture is scaled to the same
 * length so it tiles instead of stretching.
 */
using UnityEngine;

public class Chain : MonoBehaviour
{
	public Transform StartPoint;
	public Transform EndPoint;
	public Projectile Projectile;
	public float ScaleMultiplier = 1f;
	
    private Transform myTransform;
	private Material material;
	
	private void Awake()
	{
		myTransform = transform;
		material = GetComponent<Renderer>().material;
	}
	
	/// <summary>
	/// Collapses the x scale to zero on re-enable, so a reused chain shows no old length before the
	/// next Update.
	/// </summary>
	private void OnEnable()
	{
        if (myTransform != null)
        {
            Vector3 scale = myTransform.localScale;
            scale.x = 0f;
            myTransform.localScale = scale;
        }
	}

    /// <summary>
    /// Takes the start point from the projectile's attacker when there is one; otherwise StartPoint
    /// is left as it is.
    /// </summary>
    public void UpdateStartPoint()
    {
        if (Projectile.Attacker != null)
        {
            StartPoint = Projectile.Attacker.ProjectilePoint;
        }
    }
	
	public void Update()
	{
		if (StartPoint && EndPoint)
		{
			TransformHelper.SetXY(myTransform, 0.5f * (StartPoint.position + EndPoint.position));
			
			Vector2 direction = EndPoint.position - StartPoint.position;
			myTransform.rotation = Quaternion.Euler(0f, 0f, 90f - Vector2Helper.GetRotation(direction));
			Vector3 scale = myTransform.localScale;
			scale.x = direction.magnitude;
			myTransform.localScale = scale;
			
			// The texture repeats scale.x times ScaleMultiplier along the chain; for example,
			// length 3 with multiplier 1 tiles 3 times. The offset of minus that amount makes the
			// texture coordinates end at zero whatever the length.
			material.mainTextureOffset = new Vector2(-scale.x * ScaleMultiplier, 0f);
			material.mainTextureScale = new Vector2(scale.x * ScaleMultiplier, 1f);
		}		
	}
	
	public void OnDestroy()
	{
		// The material taken in Awake is this renderer's own instance, so it is released together
		// with the object.
		PoolService.Destroy(material);
    }
}
