/*
 * Merges child meshes at Start into one combined child per material. Each combined child has a
 * kinematic Rigidbody, the Floor tag, a MeshCollider and an unshadowed renderer. Original
 * renderers are disabled, and direct children named Mesh or GrassPiece are destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Mesh/Combine Children")]
public class MergeObjects : MonoBehaviour
{
	private void Start()
	{
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		Dictionary<Material, List<CombineInstance>> instancesByMaterial = new Dictionary<Material, List<CombineInstance>>();

		MeshRenderer[] mrs = GetComponentsInChildren<MeshRenderer>();
		MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();

		foreach (MeshRenderer mr in mrs)
		{
			foreach (Material mat in mr.sharedMaterials)
			{
				if (mat != null && !instancesByMaterial.ContainsKey(mat))
				{
					instancesByMaterial.Add(mat, new List<CombineInstance>());
				}
			}
		}
		foreach (MeshFilter mf in meshFilters)
		{
			// Meshes are grouped by their renderer's first material only; filters lacking a mesh,
			// renderer or material stay as they are.
			if (mf.sharedMesh == null || mf.renderer == null || mf.renderer.sharedMaterial == null)
			{
				continue;
			}
			CombineInstance ci = new CombineInstance();
			ci.mesh = mf.sharedMesh;
			// Converts each child's vertices into this object's local space; since the combined
			// child sits at local identity, they land where the originals were.
			ci.transform = myTransform * mf.transform.localToWorldMatrix;
			instancesByMaterial[mf.renderer.sharedMaterial].Add(ci);
			mf.renderer.enabled = false;

		}

		foreach (Material mat in instancesByMaterial.Keys)
		{
			GameObject go = new GameObject("Combined mesh");
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;


			MeshFilter filter = go.AddComponent<MeshFilter>();
			filter.mesh.CombineMeshes(instancesByMaterial[mat].ToArray(), true, true);

			// This stuff makes it collide
			go.AddComponent<Rigidbody>();
			go.rigidbody.isKinematic = true;
			// Tag it like floor
			go.tag = "Floor";
			MeshCollider mc = go.AddComponent<MeshCollider>();
			mc.sharedMesh = filter.sharedMesh;
			
			MeshRenderer mr = go.AddComponent<MeshRenderer>();
			mr.material = mat;
			mr.castShadows = false;
		}

		// Destroy other objects
		foreach (Transform eachChild in transform)
		{
			// Destroy is deferred to the end of the frame, so removing children here does not
			// disturb the loop.
			if (eachChild.name == "Mesh" || eachChild.name == "GrassPiece")
			{
				Destroy(eachChild.gameObject);
			}
		}
	}
}
