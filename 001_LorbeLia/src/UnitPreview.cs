/*
 * Keeps one unit preview object under this transform, sized from the screen height and the unit's
 * preview scale. Assigning Desc creates that object, while assigning an object directly drops the
 * desc. The object goes back to the pool when it is replaced or this component is disabled.
 */
using UnityEngine;
using LorbeLia;

public class UnitPreview:MonoBehaviour
{
// Variables
    public UnitDesc desc;

	GameObject unitPreview;

    public Vector3 scale = new Vector3(1, 1, 1);

// Properties
    public UnitDesc Desc
    {
        get 
		{ 
			return desc; 
		}
        set 
		{ 
			// The object setter clears desc, so desc is set after it and the layout is
			// refreshed to apply desc.PreviewScale.
			UnitPreviewGameObject = AssetHelper.InstantiateUnscripted(value, Facing.Right, Vector2.zero, null);
			desc = value;
			UpdateLayout();
		}
    }

    public GameObject UnitPreviewGameObject
    {
        get 
		{ 
			return unitPreview; 
		}
        set 
		{ 
			DestroyPreview();

			desc = null;
			unitPreview = value;
			
			UpdateLayout();
		}
    }

	void OnDisable()
	{
		DestroyPreview();
	}

	void DestroyPreview()
	{
		if(unitPreview != null)
		{
			PoolService.Destroy(unitPreview);
			unitPreview = null;
		}
	}

	void UpdateLayout()
	{
		if(unitPreview != null)
		{
			NGUITools.SetLayer(unitPreview, gameObject.layer);
			
			unitPreview.transform.parent = transform;

			unitPreview.transform.localPosition = Vector3.zero;
		
			float maxScale = 1;
		
			if(desc != null)
			{
				maxScale *= desc.PreviewScale;
			}

            // With a screen height of 1080 and a preview scale of 0.5, the size is 0.5 * 180 = 90.
            // The sign of the current x scale keeps a mirrored unit mirrored, giving (-90, 90, 1)
            // before the result is multiplied by scale.
            maxScale *= Screen.height / 6f;

            float sign = Mathf.Sign(unitPreview.transform.localScale.x);

            Vector3 modelScale = new Vector3(sign * maxScale, maxScale, 1);

            modelScale = Vector3.Scale(modelScale, scale);

			unitPreview.transform.localScale = modelScale;
		}
	}
}
