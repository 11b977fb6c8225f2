/*
 * Data-only behaviour: a flag for the center banana and a SceneControl link.
 */
using UnityEngine;

public class BananaControl : MonoBehaviour {

	public bool isCenterBanana;
	public SceneControl sceneControl;
}
