/*
 * Checks house sides and house lots in a laid-out level. Each test lays out the scene and
 * instantiates a template outside a frame. It then runs frames with Engine.Run and counts the
 * resulting clones by name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HouseTests
{
	/// <summary>
	/// Sets the level, radius and houses on the house side template directly, so that a side can be
	/// copied without starting a construction.
	/// </summary>
	static HouseSideSpawner Template (int level, float radius)
	{
		Scene.LayOut (level);
		LabyrinthGenerator generator = Object.FindObjectOfType (typeof (LabyrinthGenerator)) as LabyrinthGenerator;
		generator.houseSpawner.curLevel = level;
		generator.houseSpawner.radius = radius;
		generator.houseSpawner.houses = generator.houses;
		return generator.houseSpawner;
	}

	[Fact]
	public void HouseSideLaidAtOnceHasGapsMonstersCubesAndPickups ()
	{
		// Below radius 10 from level 2 there is one gap, and from level 3 both monsters stand in it.
		HouseSideSpawner template = Template (3, 9f);
		// True makes the copy lay its ring within the single frame that follows.
		template.beginImmediately = true;
		HouseSideSpawner side = Object.Instantiate (template) as HouseSideSpawner;
		// One frame: the copy's Awake and Start run here, since Instantiate outside a frame defers
		// them.
		Engine.Run (0.02f);

		Transform[] lots = Scene.Named ("HousePiece(Clone)");
		// The 30 matches the spawners' ring count, floor(9 × 3.4 + 0.2) = floor(30.8).
		Assert.Equal (30 - 1, lots.Length);
		Transform[] monsters = Scene.Named ("Monster(Clone)");
		Assert.Equal (2, monsters.Length);
		Assert.All (monsters, m => Assert.Equal (side.transform, m.parent));
		// No lot stands where a monster stands, so the monsters occupy the gap.
		Assert.DoesNotContain (lots, l => (l.position - monsters[0].position).magnitude < 0.2f);

		Transform[] cubes = Scene.Named ("BananaCube(Clone)");
		Assert.Equal (3, cubes.Length);
		// Each cube sits exactly on a lot and shares that lot's parent.
		Assert.All (cubes, c => Assert.Contains (lots, l => (l.position - c.position).magnitude < 0.001f && l.parent == c.parent));

		Transform[] pickups = Scene.Named ("Pickup(Clone)");
		Assert.Equal (3, pickups.Length);
		Assert.All (pickups, p => Assert.Contains (Scene.Ring (p), new[] { 8, 10 }));
	}

	[Fact]
	public void HouseSideJoinsTheHolderThatReachesItsRing ()
	{
		HouseSideSpawner side = Object.Instantiate (Template (0, 30f)) as HouseSideSpawner;
		// 0.2 s gives ten frames, floor(0.2 / 0.02 + 0.5), for the side to find its holder and be
		// begun.
		Engine.Run (0.2f);

		GameManager gameManager = Object.FindObjectOfType (typeof (GameManager)) as GameManager;
		// Holder 1 has radius 40, the smallest of 20, 40 and 100 that reaches a ring at radius 30.
		Transform holder = gameManager.holders[1].transform;
		Assert.Equal (holder, side.transform.parent);
		Assert.Equal (side.gameObject, Assert.Single (holder.GetComponent<gr_manager> ().allSpawners));
		// 102 pieces less five to seven gaps, all under the holder.
		Transform[] lots = Scene.Named ("HousePiece(Clone)");
		Assert.InRange (lots.Length, 95, 97);
		Assert.All (lots, l => Assert.Equal (holder, l.parent));
	}

	[Fact]
	public void HouseLotPlantsTreesOnItsOwnTreePositionsAndLetsGoOfItsControl ()
	{
		Scene.LayOut (0);
		LabyrinthGenerator generator = Object.FindObjectOfType (typeof (LabyrinthGenerator)) as LabyrinthGenerator;
		GameObject lotPrefab = generator.houses[0];
		// The planted lot keeps one tree prefab, and the bare lot below gets only a null.
		HouseControl planted = (Object.Instantiate (lotPrefab, new Vector3 (5f, 0f, 0f), Quaternion.LookRotation (new Vector3 (-1f, 0f, 0f))) as GameObject).GetComponent<HouseControl> ();
		planted.trees = new GameObject[] { lotPrefab.GetComponent<HouseControl> ().trees[0] };
		HouseControl bare = (Object.Instantiate (lotPrefab, new Vector3 (0f, 0f, 5f), Quaternion.identity) as GameObject).GetComponent<HouseControl> ();
		bare.trees = new GameObject[] { null };
		Engine.Run (0.02f);

		Assert.All (planted.treePos, p => Assert.Equal (planted.transform, p.parent));
		Transform[] trees = Scene.Named ("Tree(Clone)");
		Assert.Equal (planted.treePos.Length, trees.Length);
		for (int i = 0; i < trees.Length; i++)
		{
			Scene.Near (planted.treePos[i].position, trees[i].position);
		}

		// 150 more frames; afterwards both lots must have lost their HouseControl, while both lot
		// objects remain.
		Engine.Run (3f);
		Assert.Null (planted.GetComponent<HouseControl> ());
		Assert.Null (bare.GetComponent<HouseControl> ());
		Assert.Equal (2, Scene.Named ("HousePiece(Clone)").Length);
	}
}
