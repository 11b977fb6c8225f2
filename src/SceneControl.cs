/*
 * Holds a day flag, true by default, and no behaviour.
 */
using UnityEngine;

public class SceneControl : MonoBehaviour {

	public bool isDay = true;
}
