// The host's part, which Unity does for the game: it lays out the scene that Unity would load, with
// blank placeholder art (named empty GameObjects as prefabs), delivers the click on a minion, runs the
// frames and prints what the level holds. Usage: Example [level]
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Main lays out the scene and runs one frame, so every live behaviour wakes and starts. It then
/// clicks the second minion and runs 250 more frames (5 / 0.02 + 0.5 floored) before printing what
/// is live.
/// </summary>
public static class Program
{
	public static void Main (string[] args)
	{
		// The level comes from the first argument, or 0 when there is none; int.Parse throws on
		// text that is not a number.
		MinionSelect[] onScreen = LayOut (args.Length > 0 ? int.Parse (args[0]) : 0);
		Engine.Run (0.02f);
		// Every component of the second minion that has an OnMouseDown gets the call; if none has
		// one, an error line is printed and nothing is clicked.
		onScreen[1].gameObject.SendMessage ("OnMouseDown");
		Engine.Run (5f);

		// Only live objects are found, so the blank prefabs and their child transforms stay out of
		// the counts.
		Transform[] all = UnityEngine.Object.FindObjectsOfType (typeof (Transform)).Cast<Transform> ().ToArray ();
		foreach (IGrouping<string, Transform> named in all.GroupBy (t => t.name).OrderBy (g => g.Key))
		{
			Console.WriteLine (named.Key + ": " + named.Count ());
		}
		LabyrinthGenerator generator = onScreen[1].gameManager.labyrinthGenerator;
		// Single throws unless exactly one live transform carries the selected prefab's name plus
		// "(Clone)", the name Instantiate gives every copy.
		Transform minion = all.Single (t => t.name == generator.selectedPlayer.name + "(Clone)");
		Console.WriteLine ("The rings reached radius " + generator.radius + ".");
		Console.WriteLine (minion.name + " stands at " + minion.position + ".");
	}

	// Returns the three on-screen minions that a player may click.
	public static MinionSelect[] LayOut (int level)
	{
		new GameObject ("SceneControl").AddComponent<SceneControl> ();

		GameManager gameManager = new GameObject ("GameManager").AddComponent<GameManager> ();
		// Three holders of radius 20, 40 and 100, each a SphereCollider with a gr_manager beside
		// it.
		gameManager.holders = new float[] { 20f, 40f, 100f }.Select (Holder).ToArray ();
		// The order matters: SelectThisMinion(i) hands the prefab at index i to the generator, and
		// MinionSelect i carries the same index.
		gameManager.minions = new GameObject[] { Prefab ("Minion1"), Prefab ("Minion2"), Prefab ("Minion3") };

		LabyrinthGenerator generator = new GameObject ("LabyrinthGenerator").AddComponent<LabyrinthGenerator> ();
		gameManager.labyrinthGenerator = generator;
		generator.curLevel = level;
		generator.grassPrefab = Prefab ("Grass");
		generator.walkwayPrefab = Prefab ("Walkway");
		generator.trainTrack = Prefab ("TrainTrack");
		generator.bananaPrefab = Prefab ("Banana", typeof (BananaControl));

		HouseControl lot = Prefab ("HousePiece", typeof (HouseControl)).GetComponent<HouseControl> ();
		lot.house = Prefab ("House");
		lot.trees = new GameObject[] { Prefab ("Tree"), null };
		// Each tree position is a child of the lot, placed in the lot's own space, so each copy of
		// the lot carries its own positions.
		lot.treePos = new Vector3[] { new Vector3 (-0.5f, 0f, 0.5f), new Vector3 (0.5f, 0f, 0.5f) }.Select (p => Child (lot.transform, "TreePos", p)).ToArray ();
		lot.cube = Prefab ("BananaCube");
		generator.houses = new GameObject[] { lot.gameObject };

		CarSpawner carSpawner = Prefab ("CarSpawner", typeof (CarSpawner)).GetComponent<CarSpawner> ();
		carSpawner.roadPiece = Prefab ("Road");
		carSpawner.cars = new GameObject[] { Prefab ("Car"), Prefab ("Bus") };
		carSpawner.train = Prefab ("Train");
		carSpawner.arch = Prefab ("Arch");
		generator.carSpawner = carSpawner;

		generator.grassSpawner = Prefab ("GrassSideSpawner", typeof (GrassSideSpawner)).GetComponent<GrassSideSpawner> ();
		generator.grassSpawner.grassPiece = Prefab ("GrassSide");

		generator.houseSpawner = Prefab ("HouseSideSpawner", typeof (HouseSideSpawner)).GetComponent<HouseSideSpawner> ();
		generator.houseSpawner.monsters = new GameObject[] { Prefab ("Monster") };
		generator.houseSpawner.pks = new GameObject[] { Prefab ("Pickup") };
		// The tests set this to true to lay a side at once; here it stays false.
		generator.houseSpawner.beginImmediately = false;

		GameObject indicator = new GameObject ("Indicator");
		indicator.transform.position = new Vector3 (1f, -1f, 0f);
		return Enumerable.Range (0, 3).Select (index =>
		{
			MinionSelect minion = new GameObject ("MinionSelect" + (index + 1)).AddComponent<MinionSelect> ();
			// In Unity a click reaches OnMouseDown only through a collider.
			minion.gameObject.AddComponent<SphereCollider> ();
			// Minions stand at x = 1, 2 and 3; the indicator starts below the first one.
			minion.transform.position = new Vector3 (index + 1, 0f, 0f);
			minion.gameManager = gameManager;
			minion.index = index;
			minion.indicator = indicator;
			return minion;
		}).ToArray ();
	}

	static GameObject Holder (float radius)
	{
		GameObject holder = new GameObject ("Holder" + radius);
		holder.AddComponent<SphereCollider> ().radius = radius;
		holder.AddComponent<gr_manager> ();
		return holder;
	}

	/// <summary>
	/// The parent is set before the local position, so the offset is read in the parent's space;
	/// setting the parent alone would keep the world position instead.
	/// </summary>
	static Transform Child (Transform parent, string name, Vector3 localPosition)
	{
		Transform child = new GameObject (name).transform;
		child.parent = parent;
		child.localPosition = localPosition;
		return child;
	}

	/// <summary>
	/// Components are added before the object is marked, and marking keeps it from ever being live.
	/// As a result, no prefab behaviour wakes, starts or updates, and FindObjectsOfType skips it.
	/// </summary>
	static GameObject Prefab (string name, params Type[] components)
	{
		GameObject prefab = new GameObject (name);
		foreach (Type type in components)
		{
			prefab.AddComponent (type);
		}
		Engine.MakePrefab (prefab);
		return prefab;
	}
}
