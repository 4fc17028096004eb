// Stand-in for the UI library: a widget that shows a texture; draws nothing.
using UnityEngine;

public class UITexture : UIWidget
{
	[SerializeField] private Texture mTexture;
	[SerializeField] private Material mMaterial;
	[SerializeField] private Shader mShader;
	[SerializeField] private Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public Texture mainTexture
	{
		get { return mTexture != null ? mTexture : (mMaterial != null ? mMaterial.mainTexture : null); }
		// MarkAsChanged is empty in this stub; NGUI's marks the widget for redrawing.
		set { mTexture = value; MarkAsChanged(); }
	}

	public Material material
	{
		get { return mMaterial; }
		set { mMaterial = value; MarkAsChanged(); }
	}

	public Shader shader
	{
		get { return mShader != null ? mShader : (mMaterial != null ? mMaterial.shader : null); }
		set { mShader = value; MarkAsChanged(); }
	}

	public Rect uvRect
	{
		get { return mRect; }
		set { mRect = value; MarkAsChanged(); }
	}
}
