/*
 * Copies this object's mesh, baking a skinned mesh first, with vertex colours fading from white,
 * and shows it on a new GameObject.
 */
using UnityEngine;

public class ColorMesh : MonoBehaviour
{
	public void Start()
	{
		Mesh mesh = null;
		SkinnedMeshRenderer skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
		if (skinnedMeshRenderer != null)
		{
			mesh = new Mesh();
			skinnedMeshRenderer.BakeMesh(mesh);
		}
		else
		{
			mesh = GetComponent<MeshFilter>().sharedMesh;
		}

		var colors = new Color[mesh.vertexCount];
		for (int i = 0; i < mesh.vertexCount; i++)
		{
			// With 4 vertices, the blend factors are 0, 0.25, 0.5 and 0.75.
			colors[i] = Color.Lerp(Color.white, Color.black, i / (float)mesh.vertexCount);
		}
		mesh.colors = colors;
		GameObject newGameObject = new GameObject();
		MeshFilter mf = newGameObject.AddComponent<MeshFilter>();
		mf.mesh = mesh;
		newGameObject.AddComponent<MeshRenderer>();
	}
}
