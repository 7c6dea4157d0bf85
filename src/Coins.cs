/*
 * Launches a newly spawned coin mostly upward with a slight random sideways push and a spin, then
 * destroys it after 2.2 seconds.
 */
using UnityEngine;

public class Coins : MonoBehaviour {

	// Use this for initialization
	void Start () {
        AddForce();
        Destroy(gameObject, 2.2f);
        if (Constants.isSoundOn())
        {
        }
	}
    void Update() { }
    void AddForce() {
        // X is a float within ±0.06 and the multiplier is an integer from 500 to 599.
        GetComponent<Rigidbody>().AddRelativeForce((new Vector3(Random.Range(-0.06f, 0.06f), 1f, 0f)) * Random.Range(500, 600));        
        GetComponent<Rigidbody>().AddTorque(GetComponent<Transform>().up * 1000f);	
    }

}
