using UnityEngine;

public class HouseControl : MonoBehaviour {

	public GameObject house;

	// Set house variables here
	public GameObject[] trees;
	public Transform[] treePos;

	public GameObject streetLight;
	public bool outerLight;
	public bool innerLight;

	// The banana pickup that HouseSideSpawner asks for with "CubeThis"
	public GameObject cube;
	
	// Daynight
	private bool isNight;
	private SceneControl sc;
	
	void Start()
	{
		sc = FindObjectOfType (typeof(SceneControl)) as SceneControl;

		if (sc != null)
		{
			isNight = !sc.isDay;
		}

		// About three times in four a house is built here; trees are placed either way.
		float rand = Random.Range(0f, 2f);
		if (rand < 1.5f)
		{
			GameObject ho = Instantiate (house, transform.position, transform.rotation) as GameObject;
			ho.transform.parent = transform.parent;
		}
		
		CreateLightAndTree();
	}
	
	public void CreateLightAndTree()
	{
		foreach (Transform loc in treePos)
		{
			GameObject tr = trees[Random.Range(0, trees.Length)];
			if (tr != null)
			{
				GameObject t = Instantiate(tr, loc.transform.position, transform.rotation) as GameObject;
				t.transform.parent = transform.parent;
			}
		}
		
		// Removes only this component after three seconds; the game object and spawned trees stay.
		Destroy (this, 3f);
	}
	
	// Places the banana pickup on this lot, under the lot's parent as the trees go.
	void CubeThis()
	{
		GameObject c = Instantiate(cube, transform.position, transform.rotation) as GameObject;
		c.transform.parent = transform.parent;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
