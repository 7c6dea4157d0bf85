/*
 * Pans this transform with a one-finger touch drag, scaled by speed, and then pulls its local
 * position back inside about ±199 on X and ±159 on Y. The touch pan only runs while X or Y lies
 * inside a wider band.
 */
using UnityEngine;

public class DragCamera : MonoBehaviour {

    public int minX;
    public int maxX;

    public int minY;
    public int maxY;

    public float speed = 0.01f;
    	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
    void Update()
    {
        // The gate passes if either X is within ±200 or Y is within ±350, so a position outside
        // only one of the bands can still be dragged.
        if ((transform.localPosition.x > -200f && transform.localPosition.x < 200f)
            ||
            (transform.localPosition.y > -350f && transform.localPosition.y < 350f)
            )
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    var delta = Input.GetTouch(0).deltaPosition;
                    // With the default speed, a 50-pixel drag moves the transform by 0.5 units in
                    // its own space.
                    transform.Translate(delta.x * speed, delta.y * speed, 0);
                }
            }

        }
        if (transform.localPosition.x > 200f)
        {
            // Assigning a Vector2 to localPosition also sets Z to 0. A position of X 205, for
            // example, becomes 199.
            transform.localPosition = new Vector2(199f, transform.localPosition.y);
        }
         if (transform.localPosition.x < -200)
        {
            transform.localPosition = new Vector2(-199f, transform.localPosition.y);
        }
        if (transform.localPosition.y < -160f)
        {
            transform.localPosition = new Vector2(transform.localPosition.x, -159f);
        }
        if (transform.localPosition.y > 160f)
        {
            transform.localPosition = new Vector2(transform.localPosition.x, 159f);
        }
    }
}
