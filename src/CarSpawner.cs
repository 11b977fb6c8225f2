using UnityEngine;

/// <summary>
/// Template filled in by LabyrinthGenerator and instantiated once for each lane and each train. Each
/// copy lays its ring of road or track at radius; a lane carries level + 1 cars and, when doArch is
/// set, one arch; a train ring carries one train.
/// </summary>
public class CarSpawner : MonoBehaviour {

	public float radius;
	public int level;
	public Transform carParent;
	public bool isTrain;
	public int laneCount;
	public bool doArch;
	public GameObject trackPiece;

	public GameObject roadPiece;
	public GameObject[] cars;
	public GameObject train;
	public GameObject arch;

	private int numberOfObjects;

	void Start ()
	{
		numberOfObjects = Mathf.FloorToInt(radius * 3.4f + 0.2f);

		for (int i = 0; i < numberOfObjects; i++)
		{
			PlaceOnPiece(isTrain ? trackPiece : roadPiece, i);
		}

		if (isTrain)
		{
			PlaceOnPiece(train, Random.Range(0, numberOfObjects));
		}
		else
		{
			for (int c = 0; c < level + 1; c++)
			{
				PlaceOnPiece(cars[Random.Range(0, cars.Length)], Random.Range(0, numberOfObjects));
			}

			if (doArch)
			{
				PlaceOnPiece(arch, Random.Range(0, numberOfObjects));
			}
		}
	}

	private void PlaceOnPiece(GameObject prefab, int i)
	{
		float angle = i * Mathf.PI * 2 / numberOfObjects;
		Vector3 pos = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius;
		GameObject go = Instantiate(prefab, pos, Quaternion.LookRotation(-pos)) as GameObject;
		go.transform.parent = carParent;
	}
}
