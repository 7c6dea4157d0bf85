/*
 * Holds an array of background sprites set in the inspector; it has no runtime logic.
 */
using UnityEngine;

public class BgController : MonoBehaviour {

    public Sprite[] bgTexture;	
	void Awake () {
	}
}
