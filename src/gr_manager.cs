using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits beside a holder's SphereCollider. House side spawners join it, and it begins each of them
/// once, on its next Update.
/// </summary>
public class gr_manager : MonoBehaviour {

	public List<GameObject> allSpawners = new List<GameObject>();

	private int begunCount;

	void Update ()
	{
		while (begunCount < allSpawners.Count)
		{
			allSpawners[begunCount].GetComponent<HouseSideSpawner>().Begin();
			begunCount++;
		}
	}
}
