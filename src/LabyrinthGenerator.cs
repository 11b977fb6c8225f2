/*
 * Grows a circular city outward from the origin one ring at a time, using radius as the running
 * cursor that every step advances. After BeginConstruction and a short wait, rings of center
 * bananas are laid until radius reaches 5, followed by one grass ring with two gaps. Then DoCar,
 * SpawnCar or SpawnTrain, DoSide, and GrassSide or HouseSide call each other in a cycle, and each
 * ring configures and clones a spawner template with a banana ring. After ringCount car roads,
 * CloseCity adds walkways, the player and a final grass ring.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class LabyrinthGenerator : MonoBehaviour {

	// Selected Player
	public GameObject selectedPlayer;
	
	// Controls difficulty levels
	public int curLevel;

	// Radius of the circle to spawn on
	public float radius = 2f;
	public int ringCount = 8;
	public int curRoadCount = 1;

	// Object to place
	public int numberOfObjects = 20;
	public GameObject wallPrefab;
	public GameObject grassPrefab;
	public GameObject walkwayPrefab;
	public GameObject housePrefab;
	public GameObject[] houses;
	public GameObject trainTrack;
	public GameObject bananaPrefab;
	public int bananaKonstant = 3;
	
	// Able to bring in serperate control
	public CarSpawner carSpawner;
	public GrassSideSpawner grassSpawner;
	public HouseSideSpawner houseSpawner;
	public Transform carParent;
	public Transform grassParent;
	public Transform houseParent;
	
	private int grassSideCount;
	public int numberOfBanana = 20;
	
	private int roadCount;
	private int laneCount = 1;
	private int trainLimit = 1;
	
	private int trainCount;
	private float lastTrain;
	
	private float laneRand = 1.5f;
	private bool doArch;
	
	private SceneControl sceneControl;
	private GameManager gameManager;

	void Awake()
	{
		sceneControl = FindObjectOfType (typeof(SceneControl)) as SceneControl;

		// More train rings at higher levels: 4 below level 3, 6 below level 6, else 7.
		if (curLevel < 3)
		{
			trainLimit = 4;
		}
		else if (curLevel < 6)
		{
			trainLimit = 6;
		}
		else
		{
			trainLimit = 7;
		}
		
		// Create parent cars
		carParent = new GameObject("CarParent").transform;
		carParent.parent = transform;
		carParent.position = Vector3.zero;
		
		grassParent = new GameObject("GrassParent").transform;
		grassParent.parent = transform;
		grassParent.position = Vector3.zero;
		
		houseParent = new GameObject("Houseparent").transform;
		houseParent.parent = transform;
		houseParent.position = Vector3.zero;
	}
	
	public void BeginConstruction(GameManager gm)
	{
		gameManager = gm;
		StartCoroutine ("Construct");
	}

	private IEnumerator Construct()
	{
		// Make road branch more in higher levels
		laneRand = 1f + (curLevel * 0.5f);
		laneRand = Mathf.Clamp(laneRand, 1.5f, 6f);
		
		yield return new WaitForSeconds(.1f);
		
		// Call other functions to generate city and house surround
		SurroundCenter();
	}
	
	// Choose what to create when, and increase factors
	// Start with circle and increase to radius
	private void SurroundCenter()
	{
		// One ring per call; CenterBanana cancels itself at radius 5.
		InvokeRepeating("CenterBanana", 0f, 0.001f);
	}
	
	private void CenterBanana()
	{
		// Turn bananas into Center Bananas
		bananaPrefab.GetComponent<BananaControl>().isCenterBanana = true;
		
		if (radius < 5)
		{
			// With radius starting at 2, this lays 16 bananas at radius 2, 24 at 3 and 32 at 4.
			numberOfObjects = Mathf.FloorToInt(radius * 8f);
			
			for (int i2 = 0; i2 < numberOfObjects; i2++)
			{
				float angle2 = i2 * Mathf.PI * 2 / numberOfObjects;
				Vector3 pos2 =  new Vector3(Mathf.Cos(angle2), 0, Mathf.Sin(angle2)) * radius;
				GameObject gr2 = Instantiate(bananaPrefab, pos2, Quaternion.LookRotation(-pos2)) as GameObject;
				gr2.transform.parent = transform;
				gr2.GetComponent<BananaControl>().sceneControl = sceneControl;
			}

			radius ++;
		}
		else
		{
			CenterGrass();
			CancelInvoke("CenterBanana");
		}
	}
	
	private void CenterGrass()
	{
		// At radius 5 this gives floor(17.5) = 17 pieces, two of them left out as openings.
		numberOfObjects = Mathf.FloorToInt(radius * 3.5f);
		
		// Find two holes in radius
		List <int> holeIndices = FindHoles(numberOfObjects, 2);
		
		// Make grassPrefab Holes
		for (int i = 0; i < numberOfObjects; i++)
		{
			float angle = i * Mathf.PI * 2 / numberOfObjects;
			Vector3 pos = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius;
			
			if (!holeIndices.Contains(i))
			{
				GameObject gr = Instantiate(grassPrefab, pos, Quaternion.LookRotation(-pos)) as GameObject;
				gr.transform.parent = transform;
			}
		}

		radius ++;
		
		DoCar();
	}
	
	// Spawns a ring of bananas
	private void SpawnBanana()
	{
		bananaPrefab.GetComponent<BananaControl>().isCenterBanana = false;
		
		// About 20 slots per unit of radius, of which only runs of 10 + curLevel consecutive slots
		// are filled. Radius 8 gives 160 slots, with one run starting in each half. A run may pass
		// the last slot; its angle then simply continues around the circle.
		numberOfBanana = Mathf.FloorToInt(radius * 20f + 0.2f);
		int runLength = 10 + curLevel;
		
		if (radius < 15)
		{
			int sectionSize = Mathf.FloorToInt(numberOfBanana * 0.5f);
			
			int start = Random.Range(0, sectionSize);
			int end = runLength + start;
			
			for (int i4 = start; i4 < end; i4++)
			{
				float angle = i4 * Mathf.PI * 2 / numberOfBanana;
				Vector3 pos =  new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius;
				GameObject gr = Instantiate(bananaPrefab, pos, Quaternion.LookRotation(-pos)) as GameObject;
				gr.transform.parent = transform;
				gr.GetComponent<BananaControl>().sceneControl = sceneControl;
			}
			
			start = Random.Range(sectionSize, numberOfBanana);
			end = runLength + start;
			
			for (int i5 = start; i5 < end; i5++)
			{
				float angle = i5 * Mathf.PI * 2 / numberOfBanana;
				Vector3 pos =  new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius;
				GameObject gr = Instantiate(bananaPrefab, pos, Quaternion.LookRotation(-pos)) as GameObject;
				gr.transform.parent = transform;
				gr.GetComponent<BananaControl>().sceneControl = sceneControl;
			}
		}
		else
		{
			// From radius 15 there are three runs: 300 slots give starts in [0, 90), [90, 180) and
			// [180, 300).
			int sectionSize = Mathf.FloorToInt(numberOfBanana * 0.3f);
			
			int start = Random.Range(0, sectionSize);
			int end = runLength + start;
			
			for (int i4 = start; i4 < end; i4++)
			{
				float angle = i4 * Mathf.PI * 2 / numberOfBanana;
				Vector3 pos =  new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius;
				GameObject gr = Instantiate(bananaPrefab, pos, Quaternion.LookRotation(-pos)) as GameObject;
				gr.transform.parent = transform;
				gr.GetComponent<BananaControl>().sceneControl = sceneControl;
			}
			
			start = Random.Range(sectionSize, Mathf.FloorToInt(sectionSize * 2f));
			end = runLength + start;
			
			for (int i5 = start; i5 < end; i5++)
			{
				float angle = i5 * Mathf.PI * 2 / numberOfBanana;
				Vector3 pos =  new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius;
				GameObject gr = Instantiate(bananaPrefab, pos, Quaternion.LookRotation(-pos)) as GameObject;
				gr.transform.parent = transform;
				gr.GetComponent<BananaControl>().sceneControl = sceneControl;
			}
			
			start = Random.Range(Mathf.FloorToInt(sectionSize * 2f), numberOfBanana);
			end = runLength + start;
			
			for (int i6 = start; i6 < end; i6++)
			{
				float angle = i6 * Mathf.PI * 2 / numberOfBanana;
				Vector3 pos =  new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius;
				GameObject gr = Instantiate(bananaPrefab, pos, Quaternion.LookRotation(-pos)) as GameObject;
				gr.transform.parent = transform;
				gr.GetComponent<BananaControl>().sceneControl = sceneControl;
			}
		}
	}
	
	private void DoCar()
	{
		// A train ring comes from a 50% chance past radius 20 at least 6 units beyond the last
		// train, a forced first train past radius 35, or a gap of more than 12 units. lastTrain
		// starts at 0, so the 12-unit rule fires once radius passes 12.
		float rando = Random.Range(0f, 2f);
		
		if (rando < 1f && radius > 20f && trainCount < trainLimit && radius - lastTrain > 6f)
		{
			SpawnTrain();
		}
		else if (radius > 35f && trainCount == 0)
		{
			SpawnTrain();
		}
		
		else if (radius - lastTrain > 12f && trainCount < trainLimit)
		{
			SpawnTrain();
		}
		else
		{
			// Adjust lanes accoridngly
			float laneDec = Random.Range(0f, laneRand);
			
			if (laneDec < 1f)
			{
				laneCount = 1;
			}
			else if (laneDec >= 1f && laneDec < 5f)
			{
				laneCount = 2;
			}
			else
			{
				laneCount = 3;
			}
			
			// Only the first lane of a road is flagged; SpawnCar clears the flag once it has
			// passed it on.
			doArch = true;
			
			InvokeRepeating("SpawnCar", 0f, 0.01f);
		}
	}
	
	// Fills a ring full of cars, or make a hole
	private void SpawnCar()
	{
		if (laneCount > 0)
		{
			// Fields are written to the template before Instantiate, so each clone copies its own
			// ring's settings.
			carSpawner.radius = radius;
			carSpawner.level = curLevel;
			carSpawner.carParent = carParent;
			carSpawner.isTrain = false;
			carSpawner.laneCount = laneCount;
			
			if (doArch)
			{
				carSpawner.doArch = true;
				doArch = false;
			}
			else
			{
				carSpawner.doArch = false;
			}
			
			// The bananas share this lane's radius, since radius advances only after both are
			// placed.
			SpawnBanana();
			Instantiate(carSpawner);
			radius++;
			laneCount--;
		}
		else
		{
			// Only finished car roads count toward ringCount.
			roadCount++;
			
			if (roadCount < ringCount)
			{
				DoSide();
			}
			else
			{
				CloseCity();
			}
		}
	}
	
	private void SpawnTrain()
	{
		// Note the train radius
		lastTrain = radius;
		
		SpawnBanana();
		
		carSpawner.radius = radius;
		carSpawner.level = curLevel;
		carSpawner.carParent = carParent;
		carSpawner.trackPiece = trainTrack;
		carSpawner.isTrain = true;
		
		Instantiate(carSpawner);
		
		trainCount++;
		
		radius++;
	
		if (roadCount < ringCount)
		{
			DoSide();
		}
		else
		{
			CloseCity();
		}
	}
	
	private void DoSide()
	{
		// Cancelling first matters: the side ends in DoCar, which may start a new SpawnCar repeat
		// that a later cancel would stop.
		CancelInvoke("SpawnCar");
		
		float rando = Random.Range(0f, 2f);
		
		// About a 25% chance of grass, capped at 4 grass sides; all other sides are houses.
		if (rando < 0.5f && grassSideCount < 4)
		{
			GrassSide();
		}
		else
		{
			HouseSide();
		}
	}
	
	private void GrassSide()
	{
		SpawnBanana();
		
		grassSpawner.radius = radius;
		grassSpawner.grassParent = grassParent;
		
		Instantiate(grassSpawner);
		
		radius++;
		
		grassSideCount++;
		
		DoCar();
	}
	
	private void HouseSide()
	{
		// Uses three radius steps: bananas at r, houses at r + 1 and bananas at r + 2, ending at r
		// + 3.
		SpawnBanana();
		radius++;

		houseSpawner.curLevel = curLevel;
		houseSpawner.radius = radius;
		houseSpawner.houseParent = houseParent;
		houseSpawner.houses = houses;
		
		Instantiate(houseSpawner);
		
		radius++;
		
		SpawnBanana();
		
		radius++;
		
		DoCar();
	}
	
	private void CloseCity()
	{
		CancelInvoke("SpawnCar");
		
		// Spawn double wide walkway for escape
		numberOfObjects = Mathf.FloorToInt(radius * 3.4f + 0.2f);
		for (int i3 = 0; i3 < numberOfObjects; i3++)
		{
			float angle = i3 * Mathf.PI * 2 / numberOfObjects;
			Vector3 pos =  new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius;
			GameObject gr = Instantiate(walkwayPrefab, pos, Quaternion.LookRotation(-pos)) as GameObject;
			gr.transform.parent = transform;
			
			// Place selected player
			if (i3 == 0)
			{
				// The player starts 3 units above the first walkway piece, on the positive x axis,
				// facing the center.
				Instantiate(selectedPlayer, new Vector3(pos.x, pos.y + 3, pos.z), Quaternion.LookRotation(-pos));
			}
		}

		radius++;
		
		numberOfObjects = Mathf.FloorToInt(radius * 3.4f + 0.2f);
		for (int i4 = 0; i4 < numberOfObjects; i4++)
		{
			float angle = i4 * Mathf.PI * 2 / numberOfObjects;
			Vector3 pos =  new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius;
			GameObject gr = Instantiate(walkwayPrefab, pos, Quaternion.LookRotation(-pos)) as GameObject;
			gr.transform.parent = transform;
		}
		
		radius++;

		numberOfObjects = Mathf.FloorToInt(radius * 3.4f + 0.2f);
		for (int i2 = 0; i2 < numberOfObjects; i2++)
		{
			float angle = i2 * Mathf.PI * 2 / numberOfObjects;
			Vector3 pos =  new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius;
			GameObject gr = Instantiate(grassPrefab, pos, Quaternion.LookRotation(-pos)) as GameObject;
			gr.transform.parent = transform;
		}
	}
	
	void Update()
	{
		
	}
	
	/// <summary>
	/// Returns the ascending indices of holeCount random segments, in the same way as
	/// HouseSideSpawner.
	/// </summary>
	List<int> FindHoles(int totalSegments, int holeCount)
	{
		// Tell what pieces have gaps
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
