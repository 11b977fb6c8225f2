using UnityEngine;

/// <summary>
/// Template filled in by LabyrinthGenerator; each copy lays one ring of grass pieces at radius.
/// </summary>
public class GrassSideSpawner : MonoBehaviour {

	public float radius;
	public Transform grassParent;
	public GameObject grassPiece;

	void Start ()
	{
		int numberOfObjects = Mathf.FloorToInt(radius * 3.4f + 0.2f);

		for (int i = 0; i < numberOfObjects; i++)
		{
			float angle = i * Mathf.PI * 2 / numberOfObjects;
			Vector3 pos = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius;
			GameObject gr = Instantiate(grassPiece, pos, Quaternion.LookRotation(-pos)) as GameObject;
			gr.transform.parent = grassParent;
		}
	}
}
