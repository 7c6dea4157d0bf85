/*
 * Resolves each shot with a single raycast from this camera through the on-screen crosshair. A hit
 * on an enemy, while the player is not reloading, deals damage by gun type, shows blood and, for
 * "1Enemy" names, spawns coins a second later. A hit on a civilian kills it, shows the warning
 * message, and after 4 seconds destroys it and ends the game. Firing sets the static flag and this
 * Update clears it, so each press is processed once.
 */
using UnityEngine;
using System.Collections;

public class EnemyCamera : MonoBehaviour {

    PlayerController playerController;
    public static bool isfirePressed = false;
    public GameObject cross_hair;
    public Camera uiCamera;
    int damagePerHit;
	// Use this for initialization
	void Start () {
        playerController = GameObject.FindGameObjectWithTag("Player1").GetComponent<PlayerController>();
        // The static flag keeps its value across scene loads, so it is reset when this camera
        // starts.
        isfirePressed = false;
        SetDamagePerHit();
	}
    void SetDamagePerHit()
    {
        int selectedGun = Singleton<GameController>.Instance.SelectedGun;
        if (selectedGun == 0)
        {
            // Gun 0 deals 20 damage, so it needs 5 hits on a 100-health enemy, and any other gun
            // deals 35, which needs 3 hits.
            damagePerHit = 20;
        }
        else
        {
            damagePerHit = 35;
        }
    }
	// Update is called once per frame
	void Update () {
        if (isfirePressed)
        {
            // The crosshair lives in the UI camera's world, so it is mapped to screen pixels and a
            // ray is then cast from this camera through that point.
            Vector2 pos = uiCamera.WorldToScreenPoint(cross_hair.transform.position);  
            Ray ray = gameObject.GetComponent<Camera>().ScreenPointToRay(pos);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                // Physics.Raycast reports only the closest collider, so anything in front of an
                // enemy or civilian takes the shot.
                if (hit.collider.gameObject.tag == "Enemy")
                {
                    if (!playerController.IsReload)
                    {
                        hit.collider.gameObject.GetComponent<CharacterMovement>().SendMessage("Update_EnemyHealth", damagePerHit, SendMessageOptions.DontRequireReceiver);
                        hit.collider.gameObject.GetComponent<CharacterMovement>().SendMessage("EnemyBloodShow", SendMessageOptions.DontRequireReceiver);
                        string[] enemyName = hit.collider.gameObject.name.Split('_');
                        if (enemyName[0] == "1Enemy")
                        {
                            StartCoroutine(CoinsShow1(hit.collider.transform));
                        }
                    }
                }
                if (hit.collider.gameObject.tag == "Civilian")
                {
                    // Disabling the collider keeps a second shot from starting another game-over
                    // coroutine for the same civilian.
                    hit.collider.enabled = false;
                    hit.collider.gameObject.GetComponent<Animator>().SetBool("canDie1", true);
                    hit.collider.gameObject.GetComponent<AudioSource>().Stop();
                    StartCoroutine(GameOver(hit.collider.gameObject));
                }
            }
            // The flag is cleared whether or not anything was hit, so one press casts one ray.
            isfirePressed = false;
        }
	}
    IEnumerator CoinsShow1(Transform hitPos) {
       yield return new WaitForSeconds(1f);
        FindObjectOfType<GamePopUp>().CoinShow(hitPos);
    }
    IEnumerator GameOver(GameObject civilianObj) {
        FindObjectOfType<GamePopUp>().CivilianKillToShowMsg();
         // The wait runs in scaled time and lets the death animation play before GameOver freezes
         // time.
         yield return new WaitForSeconds(4f);
        Destroy(civilianObj);
         FindObjectOfType<GamePopUp>().GameOver();
    }
}
