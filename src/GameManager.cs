using UnityEngine;

/// <summary>
/// Holds the holders and the minion prefabs; choosing a minion starts the level's construction.
/// </summary>
public class GameManager : MonoBehaviour {

	public GameObject[] holders;
	public GameObject[] minions;
	public LabyrinthGenerator labyrinthGenerator;

	public void SelectThisMinion(int index)
	{
		labyrinthGenerator.selectedPlayer = minions[index];
		labyrinthGenerator.BeginConstruction(this);
	}
}
