/*
 * Builds one skinned mesh holding 100 copies of the prefab's mesh, each bound to its own child
 * transform, so one renderer draws every shadow and moving a transform moves its copy. Get hands
 * out a free transform; Put resets one and returns it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShadowCache : ServiceSingleton<ShadowCache>
{
	[SerializeField] private GameObject shadowPrefab;

	private const int count = 100;
	private List<Transform> shadows;

	#region ServiceSingletone

	protected override void InitializeService()
	{
		CreateMesh();
	}

	protected override void Shutdown()
	{
		var mr = GetComponent<SkinnedMeshRenderer>();
		if (mr)
		{
			PoolService.Destroy(mr.sharedMesh);
			PoolService.Destroy(mr);
		}

		if (shadows != null)
		{
			for (var i = 0; i < shadows.Count; i++)
			{
				PoolService.Destroy(shadows[i].gameObject);
			}
			shadows.Clear();
		}
	}

	#endregion

	private void CreateMesh()
	{
		var sourceMesh = shadowPrefab.GetComponent<MeshFilter>().sharedMesh;
		var mat = shadowPrefab.GetComponent<MeshRenderer>().sharedMaterial;

		var ci = new CombineInstance[count];
		for (var i = 0; i < count; i++)
		{
			ci[i].mesh = sourceMesh;
		}

		var comb = new Mesh();
		comb.name = "ShadowMesh";
		comb.CombineMeshes(ci, true, false);

		#region BoneWeight

		var boneWeights = new BoneWeight[comb.vertexCount];
		for (var b = 0; b < count; b++)
		{
			for (var i = 0; i < sourceMesh.vertexCount; i++)
			{
				var bw = new BoneWeight
				{
					weight0 = 1,
					boneIndex0 = b
				};
				// CombineMeshes appends copies in order, so with 4 source vertices copy 2 owns
				// indices 8 to 11, all weighted fully to bone 2.
				boneWeights[b * sourceMesh.vertexCount + i] = bw;
			}
		}
		comb.boneWeights = boneWeights;

		#endregion

		var bindPoses = new Matrix4x4[count];
		for (var i = 0; i < count; i++)
		{
			bindPoses[i] = Matrix4x4.identity;
		}
		comb.bindposes = bindPoses;

		shadows = new List<Transform>(count);
		for (var i = 0; i < count; i++)
		{
			var go = new GameObject("shadow" + i);
			var t = go.transform;
			t.parent = Transform;
			shadows.Add(t);
		}

		var smr = gameObject.AddComponent<SkinnedMeshRenderer>();
		smr.sharedMesh = comb;
		smr.sharedMaterial = mat;
		smr.bones = shadows.ToArray();
		// Bones move independently, so bounds are recomputed every frame rather than kept from the
		// bind pose.
		smr.updateWhenOffscreen = true;
		smr.quality = SkinQuality.Bone1;
		smr.receiveShadows = false;
		smr.castShadows = false;
	}

	public Transform Get()
	{
		if (shadows.Count > 0)
		{
			var first = shadows[0];
			shadows.Remove(first);
			return first;
		}

		// Returns null once all 100 are in use.
		return null;
	}

	public void Put(Transform shadow)
	{
		if (!shadows.Contains(shadow))
		{
			// A transform already in the list is ignored, so it cannot be handed out twice.
			shadow.position = Vector3.zero;
			shadow.rotation = Quaternion.identity;
			shadow.localScale = Vector3.one;
			shadows.Add(shadow);
		}
	}
}
