/*
 * Checks the level that grows around a clicked minion. Each test lays out a level, clicks the
 * second minion and lets five seconds of frames pass, then counts the spawned objects by name and
 * by ring.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	// As the example: the first frame, the click on the second minion, then the frames that build.
	static LabyrinthGenerator ClickSecondMinion (int level, int ringCount)
	{
		MinionSelect[] onScreen = Scene.LayOut (level);
		// Set before any frame runs, so the generator already holds the ring count when the click
		// starts the build.
		onScreen[1].gameManager.labyrinthGenerator.ringCount = ringCount;
		Engine.Run (0.02f);
		onScreen[1].gameObject.SendMessage ("OnMouseDown");
		Engine.Run (5f);
		return onScreen[1].gameManager.labyrinthGenerator;
	}

	[Fact]
	public void ClickingAMinionBuildsTheLevelAroundIt ()
	{
		LabyrinthGenerator generator = ClickSecondMinion (0, 8);
		MinionSelect clicked = Object.FindObjectsOfType (typeof (MinionSelect)).Cast<MinionSelect> ().Single (m => m.index == 1);
		Assert.Equal (clicked.transform.position.x, clicked.indicator.transform.position.x);

		BananaControl[] bananas = Object.FindObjectsOfType (typeof (BananaControl)).Cast<BananaControl> ().ToArray ();
		// Centre bananas grow by eight per ring: rings 2, 3 and 4 hold 16, 24 and 32. The next
		// line's total of 72 means no centre banana stands on any other ring.
		Assert.Equal (new[] { 16, 24, 32 }, new[] { 2, 3, 4 }.Select (r => bananas.Count (b => b.isCenterBanana && Scene.Ring (b.transform) == r)));
		Assert.Equal (72, bananas.Count (b => b.isCenterBanana));
		Assert.Equal (17 - 2, Scene.Named ("Grass(Clone)").Count (g => Scene.Ring (g) == 5));

		// Only the first lane of each road has an arch.
		Assert.Equal (generator.ringCount, Scene.Named ("Arch(Clone)").Length);

		Vector3 firstWalkway = new Vector3 (generator.radius - 2f, 0f, 0f);
		Assert.Single (Scene.Named ("Walkway(Clone)"), w => (w.position - firstWalkway).magnitude < 0.001f);
		// The single Minion2 clone stands three units above the walkway at radius minus two on the
		// x axis.
		Scene.Near (firstWalkway + new Vector3 (0f, 3f, 0f), Assert.Single (Scene.Named ("Minion2(Clone)")).position);
	}

	[Theory]
	[InlineData (2, 4)]
	[InlineData (3, 6)]
	[InlineData (6, 7)]
	public void TrainsAndBananaRunsFollowTheLevel (int level, int trainLimit)
	{
		// Thirty roads pass 12 units between trains more than seven times, whatever the dice say.
		ClickSecondMinion (level, 30);

		Assert.Equal (trainLimit, Object.FindObjectsOfType (typeof (CarSpawner)).Cast<CarSpawner> ().Count (c => c.isTrain));
		Assert.Single (Scene.Named ("Minion2(Clone)"));
		var rings = Object.FindObjectsOfType (typeof (BananaControl)).Cast<BananaControl> ().Where (b => !b.isCenterBanana).GroupBy (b => Scene.Ring (b.transform));
		// Other bananas come 2 × (10 + level) per ring below ring 15 and 3 × (10 + level) from
		// ring 15 on; at level 2 that is 24 and 36.
		Assert.All (rings, ring => Assert.Equal ((ring.Key < 15 ? 2 : 3) * (10 + level), ring.Count ()));
	}
}
