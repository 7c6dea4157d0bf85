/*
 * Handles the fire key. Pressing F plays the fire sound when sound is on, flashes the muzzle image
 * for 0.1 seconds, and sets EnemyCamera's static flag so that the hit test runs in EnemyCamera's
 * next Update.
 */
using UnityEngine;

public class Firing : MonoBehaviour {

    public GameObject circleGameObj;
    public GameObject mazzleImg;
    public Camera stillCam;
    public AudioClip fireClip;
    public GameObject Gun;
    public GameObject Flash;
    public int FlashSize = 4;
    int EnemyDemageRate = 35;
    // Use this for initialization
    void Start () {
	
	}

    // Update is called once per frame
    void Update() {
        if (Input.GetKeyDown(KeyCode.F))
        {
            shoot();
            MazzleImg_Enable();
            EnemyCamera.isfirePressed = true;
        }
	}

    void shoot() {
        if (Constants.isSoundOn())
        {
            GetComponent<AudioSource>().PlayOneShot(fireClip,1f);
        }
    
    }
    void MazzleImg_Enable() {
        // The scale is reset before every flash so the image always appears at the same size.
        mazzleImg.transform.localScale = new Vector3(0.0002269459f, 0.0002269459f, 0.0002269459f);
        mazzleImg.SetActive(true);
        // Each press schedules its own hide, so rapid presses queue several hides, and each one
        // only deactivates the image.
        Invoke("MazzleImg_Disable", 0.1f);
    }
    void MazzleImg_Disable()
    {
        mazzleImg.SetActive(false); 
    }
}
