/*
 * Builds one ring of house lots around the origin at a given radius. It leaves a few random gaps,
 * puts monsters in the gaps and banana pickups on three lots, then scatters obstacles just inside
 * or outside the ring. Spawning runs through Begin, which Start calls directly only when
 * beginImmediately is set. Otherwise Start just polls the GameManager's holders and parents this
 * spawner to the first holder whose sphere collider is large enough. Pieces go under that holder
 * when one is found, else under this spawner.
 */
using UnityEngine;
using System.Collections.Generic;

public class HouseSideSpawner : MonoBehaviour {

	public int curLevel;

	public float radius;
	public GameObject housePiece;
	public GameObject[] houses;
	public int numberOfObjects;
	public Transform houseParent;
	public List<MeshFilter> meshFilt = new List<MeshFilter>();
	public List<GameObject> houseList = new List<GameObject>();

	private GameManager gm;
	public GameObject[] holders;

	private int holderIndex;
	public Transform mainHolder;
	public Material mergematerial;
	
	public bool beginImmediately;
	public GameObject[] monsters;
	public GameObject[] pks;
	
	void Start () 
	{
		if (beginImmediately)
		{
			Begin();
		}
		else
		{
			gm = FindObjectOfType (typeof(GameManager)) as GameManager;

			if (gm != null)
			{
				holders = gm.holders;
			}
			
			if (holders.Length > 0)
			{
				// Checks one holder per call; CheckForGoodHolder cancels the repeat itself.
				InvokeRepeating("CheckForGoodHolder", 0f, 0.01f);
			}
		}
	}
	
	private void CheckForGoodHolder()
	{
		// Stops once a holder is chosen or every holder has been tried; if none fits, mainHolder
		// stays null.
		if (mainHolder != null || holderIndex >= holders.Length)
		{
			CancelInvoke();
		}
		else
		{
			// Holders are tried in array order, so the first whose collider radius is at least
			// this ring's radius wins and the spawner registers itself in its gr_manager list.
			if (radius <= holders[holderIndex].GetComponent<SphereCollider>().radius)
			{
				mainHolder = holders[holderIndex].transform;
				transform.parent = mainHolder;
				mainHolder.GetComponent<gr_manager>().allSpawners.Add(this.gameObject);
			}
			
			holderIndex++;
		}
	}
	
	public void Begin()
	{
		// About 3.4 lots per unit of radius keeps spacing along the ring roughly constant: radius
		// 10 gives floor(34.2) = 34 lots.
		numberOfObjects = Mathf.FloorToInt(radius * 3.4f + 0.2f);
		
		MainSpawn();
	}
	
	void Update () 
	{
	}
	
	private void MainSpawn()
	{
		List<int> holeIndices = new List<int>();
		
		// Random.Range with int bounds excludes the max, so Range(3, 4) gives 3, Range(4, 6) gives
		// 4 or 5, and Range(5, 8) gives 5 to 7. The final else covers radius 20 or more below
		// level 2.
		if (radius < 10f && curLevel >= 2)
		{
			holeIndices = FindHoles(numberOfObjects, 1);
		}
		else if ((radius < 10f && curLevel < 2) || (radius >= 10f && curLevel >= 2))
		{
			holeIndices = FindHoles(numberOfObjects, Random.Range(3, 4));
		}
		else if (radius < 20f && curLevel < 2)
		{
			holeIndices = FindHoles(numberOfObjects, Random.Range(4, 6));
		}
		else
		{
			holeIndices = FindHoles(numberOfObjects, Random.Range(5, 8));	
		}
		
		// Get monster positions
		int monsterPoint = Random.Range(0, holeIndices.Count);
		// Monster slots index into holeIndices. A clash moves the second slot on by one, wrapping
		// to 0, so with a single gap both slots point at it.
		int monsterPoint2 = Random.Range(0, holeIndices.Count);
		
		if (monsterPoint2 == monsterPoint)
		{
			monsterPoint2++;
		}
		
		if (monsterPoint2 >= holeIndices.Count)
		{
			monsterPoint2 = 0;
		}
		
		// Get banana positions
		int bananaIndex = Random.Range(0, Mathf.FloorToInt(numberOfObjects * 0.33f));
		// One banana lot per third of the ring: 34 lots give the ranges [0, 11), [11, 22) and [22,
		// 34).
		int bananaIndex2 = Random.Range(Mathf.FloorToInt(numberOfObjects * 0.33f), Mathf.FloorToInt(numberOfObjects * 0.66f));
		int bananaIndex3 = Random.Range(Mathf.FloorToInt(numberOfObjects * 0.66f), numberOfObjects);
		
		// A banana chosen on a gap walks forward to the next lot, wrapping past the end, because a
		// gap has no house to carry it.
		if (holeIndices.Contains(bananaIndex))
		{
			while (holeIndices.Contains(bananaIndex))
			{
				bananaIndex++;
				
				if (bananaIndex >= numberOfObjects)
				{
					bananaIndex = 0;
				}
			}
		}
		
		if (holeIndices.Contains(bananaIndex2))
		{
			while (holeIndices.Contains(bananaIndex2))
			{
				bananaIndex2++;
				
				if (bananaIndex2 >= numberOfObjects)
				{
					bananaIndex2 = 0;
				}
			}
		}
		
		if (holeIndices.Contains(bananaIndex3))
		{
			while (holeIndices.Contains(bananaIndex3))
			{
				bananaIndex3++;
				
				if (bananaIndex3 >= numberOfObjects)
				{
					bananaIndex3 = 0;
				}
			}
		}
		
		for (int i = 0; i < numberOfObjects; i++)
		{
			float angle = i * Mathf.PI * 2 / numberOfObjects;
			Vector3 pos =  new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius;
			
			if (!holeIndices.Contains(i))
			{
				housePiece = houses[Random.Range(0, houses.Length)];
				
				GameObject hp = Instantiate(housePiece, pos, Quaternion.LookRotation(-pos)) as GameObject;
				
				if (mainHolder != null)
				{
					hp.transform.parent = mainHolder;
				}
				else
				{
					hp.transform.parent = transform;
				}
				
				hp.SetActive(true);
				
				// SendMessage reaches any CubeThis method on the piece, such as HouseControl's,
				// which places the banana pickup there.
				if (i == bananaIndex || i == bananaIndex2 || i == bananaIndex3)
				{
					hp.SendMessage("CubeThis");
				}
			}
			else
			{
				// holeIndices cannot be empty here, since i is one of its entries. Monsters sit at
				// height 0.1 and are parented to this spawner even when mainHolder is set; the
				// second appears only above level 2.
				if (i == holeIndices[monsterPoint] && monsters.Length > 0)
				{
					GameObject mo = Instantiate(monsters[Random.Range(0, monsters.Length)], new Vector3(pos.x, .1f, pos.z), Quaternion.LookRotation(-pos)) as GameObject;
					mo.transform.parent = transform;
				}
				
				if (i == holeIndices[monsterPoint2] && monsters.Length > 0 && curLevel > 2)
				{
					GameObject mo = Instantiate(monsters[Random.Range(0, monsters.Length)], new Vector3(pos.x, .1f, pos.z), Quaternion.LookRotation(-pos)) as GameObject;
					mo.transform.parent = transform;
				}
			}
		}
		
		SpawnPks();
	}
	
	private void SpawnPks()
	{
		// Integer division runs first: 34 lots give 3 + 0.2, floored to 3 obstacles, and fewer
		// than 10 lots give none.
		int count = Mathf.FloorToInt (numberOfObjects / 10 + 0.2f);
		
		for (int i = 0; i < count; i++)
		{
			// Place random obstacles in each piece
			float angle = i * Mathf.PI * 2 / count;
			float r = Random.Range(0f, 1f);
			Vector3 pos;
			
			if (r < 0.5f)
			{
				// Each obstacle randomly sits 1.25 units outside or inside the house ring, spaced
				// evenly by its own count.
				pos =  new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * (radius + 1.25f);
			}
			else
			{
				pos =  new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * (radius - 1.25f);
			}

			GameObject p = pks[Random.Range(0, pks.Length)];
			
			GameObject ho = Instantiate(p, new Vector3(pos.x, .1f, pos.z), Quaternion.LookRotation(-pos)) as GameObject;
			
			if (mainHolder != null)
			{
				ho.transform.parent = mainHolder;
			}
			else
			{
				ho.transform.parent = transform;
			}
		}
	}
	
	private void GroupMeshes()
	{
		int groupCount = meshFilt.Count / 30;
		
		for (int y = 0; y < groupCount; y++)
		{
			GameObject housegr = new GameObject("HouseGroup");
			housegr.transform.parent = transform;
			housegr.SetActive(false);
			housegr.AddComponent<MergeObjects>();
			
			int startingPoint = Mathf.FloorToInt(y * 40 + .5f);
			int endPoint = startingPoint + 40;
			endPoint = Mathf.Clamp(endPoint, startingPoint, meshFilt.Count);
			
			//add house meshes to housegr
			for (int i = startingPoint; i < endPoint; i++)
			{
				meshFilt[i].transform.parent = housegr.transform;
			}
			
			//activate group so it can merge itself
			housegr.SetActive(true);
		}
		
		foreach (GameObject h in houseList)
		{
			Destroy (h);
		}
		
		houseList.Clear();
	}
	
	/// <summary>
	/// Random entries are deleted until holeCount remain, so the result stays in ascending order.
	/// When totalSegments is at most holeCount, every segment is returned.
	/// </summary>
	private List<int> FindHoles(int totalSegments, int holeCount)
	{
		List<int> allSegments = new List<int>();

		for (int i = 0; i < totalSegments; i++)
		{
			allSegments.Add(i);
		}
		
		while (allSegments.Count > holeCount)
		{
			allSegments.RemoveAt(Random.Range(0, allSegments.Count));
		}
		
		return allSegments;
	}
}
