using System.Linq;
using UnityEngine;
using Xunit;

// The engine's scene is one for the whole process.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

static class Scene
{
	// An empty scene, then the example's, before its first frame.
	public static MinionSelect[] LayOut (int level)
	{
		foreach (Transform t in Object.FindObjectsOfType (typeof (Transform)))
		{
			Object.Destroy (t.gameObject);
		}
		Engine.Run (0.02f);
		return Program.LayOut (level);
	}

	public static Transform[] Named (string name)
	{
		return Object.FindObjectsOfType (typeof (Transform)).Cast<Transform> ().Where (t => t.name == name).ToArray ();
	}

	// The ring an object stands on: its distance from the centre's axis, rounded.
	public static int Ring (Transform t)
	{
		return Mathf.FloorToInt (new Vector3 (t.position.x, 0f, t.position.z).magnitude + 0.5f);
	}

	public static void Near (Vector3 expected, Vector3 actual)
	{
		Assert.True ((expected - actual).magnitude < 0.001f, "expected " + expected + ", was " + actual);
	}
}
