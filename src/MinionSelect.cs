using UnityEngine;

public class MinionSelect : MonoBehaviour {

	public GameManager gameManager;
	public int index;
	public GameObject indicator;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Needs a collider on this object to fire; the indicator moves only along x to line up with
	/// this minion.
	/// </summary>
	void OnMouseDown()
	{
		gameManager.SelectThisMinion(index);
		indicator.transform.position = new Vector3(transform.position.x, indicator.transform.position.y, indicator.transform.position.z);
	}
}
