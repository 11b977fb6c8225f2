/*
 * Checks that MergeObjects, given one frame, replaces a group's complete mesh parts with one
 * combined mesh per material, in the group's local space. Parts lacking a mesh, a material or a
 * renderer are built as well, and must keep their renderers on and stay in the group.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MergeObjectsTests
{
	/// <summary>
	/// Adds a child at the given local position with a shared mesh and material; passing null
	/// builds the incomplete cases.
	/// </summary>
	static GameObject Part (GameObject group, string name, Material material, Mesh mesh, Vector3 localPosition)
	{
		GameObject part = new GameObject (name);
		part.transform.parent = group.transform;
		part.transform.localPosition = localPosition;
		part.AddComponent<MeshFilter> ().sharedMesh = mesh;
		part.AddComponent<MeshRenderer> ().sharedMaterial = material;
		return part;
	}

	[Fact]
	public void CombinesEachMaterialsMeshesIntoTheGroupsSpace ()
	{
		Scene.LayOut (0);
		Material stone = new Material ("Stone"), grass = new Material ("Grass");
		Mesh triangle = new Mesh { vertices = new[] { Vector3.zero, Vector3.right, Vector3.up }, triangles = new[] { 0, 1, 2 } };
		GameObject group = new GameObject ("Group");
		// The group sits at x = 10, yet the expected vertices below carry no such offset, because
		// the combined meshes are in the group's space.
		group.transform.position = new Vector3 (10f, 0f, 0f);
		Part (group, "Mesh", stone, triangle, new Vector3 (1f, 0f, 0f));
		GameObject turned = Part (group, "Turned", grass, triangle, new Vector3 (0f, 2f, 0f));
		turned.transform.rotation = Quaternion.LookRotation (Vector3.right);
		GameObject empty = Part (group, "Empty", stone, null, Vector3.zero);
		GameObject unpainted = Part (group, "Unpainted", null, triangle, Vector3.zero);
		GameObject bare = new GameObject ("Bare");
		bare.transform.parent = group.transform;
		bare.AddComponent<MeshFilter> ().sharedMesh = triangle;
		group.AddComponent<MergeObjects> ();
		Engine.Run (0.02f);

		// The plain Mesh part no longer appears among the children, Turned stays with its renderer
		// off, and the two combined objects come last.
		Assert.Equal (new[] { "Turned", "Empty", "Unpainted", "Bare", "Combined mesh", "Combined mesh" }, group.transform.Cast<Transform> ().Select (t => t.name));
		Assert.False (turned.GetComponent<MeshRenderer> ().enabled);
		Assert.True (empty.GetComponent<MeshRenderer> ().enabled);
		Assert.True (unpainted.GetComponent<MeshRenderer> ().enabled);

		GameObject[] combined = group.transform.Cast<Transform> ().Skip (4).Select (t => t.gameObject).ToArray ();
		Assert.Equal (new[] { stone, grass }, combined.Select (c => c.GetComponent<MeshRenderer> ().sharedMaterial));
		Assert.All (combined, c =>
		{
			Assert.Equal ("Floor", c.tag);
			Assert.True (c.rigidbody.isKinematic);
			Assert.False (c.GetComponent<MeshRenderer> ().castShadows);
			Assert.Same (c.GetComponent<MeshFilter> ().sharedMesh, c.GetComponent<MeshCollider> ().sharedMesh);
		});
		// Turned faces +x, which carries its local right to (0, 0, -1) and leaves up alone. Added
		// to its offset (0, 2, 0), the triangle becomes (0, 2, 0), (0, 2, -1), (0, 3, 0).
		Vector3[][] expected = {
			new[] { new Vector3 (1f, 0f, 0f), new Vector3 (2f, 0f, 0f), new Vector3 (1f, 1f, 0f) },
			new[] { new Vector3 (0f, 2f, 0f), new Vector3 (0f, 2f, -1f), new Vector3 (0f, 3f, 0f) },
		};
		for (int i = 0; i < 2; i++)
		{
			Vector3[] vertices = combined[i].GetComponent<MeshFilter> ().sharedMesh.vertices;
			Assert.Equal (3, vertices.Length);
			for (int v = 0; v < 3; v++)
			{
				Scene.Near (expected[i][v], vertices[v]);
			}
		}
	}
}
