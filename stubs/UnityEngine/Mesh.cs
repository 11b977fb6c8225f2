// A stand-in for the Unity engine, not Unity itself: meshes, renderers, materials and the physics
// components, with only the members that the game's scripts, the example and the tests call.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];

		// Joins the meshes into this one, each moved by its matrix when useMatrices is on. The stand-in
		// keeps one submesh, so mergeSubMeshes changes nothing.
		public void CombineMeshes (CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			List<Vector3> joined = new List<Vector3> ();
			List<int> joinedTriangles = new List<int> ();
			foreach (CombineInstance instance in combine)
			{
				foreach (int index in instance.mesh.triangles)
				{
					joinedTriangles.Add (joined.Count + index);
				}
				foreach (Vector3 vertex in instance.mesh.vertices)
				{
					joined.Add (useMatrices ? instance.transform.MultiplyPoint3x4 (vertex) : vertex);
				}
			}
			vertices = joined.ToArray ();
			triangles = joinedTriangles.ToArray ();
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		// A filter with no mesh is given a new one.
		public Mesh mesh
		{
			get { return sharedMesh ?? (sharedMesh = new Mesh ()); }
			set { sharedMesh = value; }
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public bool castShadows = true;
		public Material[] sharedMaterials = new Material[0];

		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { sharedMaterials = new Material[] { value }; }
		}

		public Material material
		{
			get { return sharedMaterial; }
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		// Unity compiles the shader text it is given; the stand-in keeps it as the material's name.
		public Material (string contents)
		{
			name = contents;
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class MeshCollider : Component
	{
		public Mesh sharedMesh;
	}

	public class SphereCollider : Component
	{
		public float radius = 0.5f;
	}
}
