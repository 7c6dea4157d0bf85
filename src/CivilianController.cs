/*
 * A civilian that shouts, faces the player and leaves after a short time. On Awake it picks one of
 * two shout animations with the matching clip and sets its clothing textures. On Start it finds
 * the scene controller and parses its spawn point index from the third part of its name. Each
 * frame it turns toward the player position on Y only. After 5 seconds it frees its spawn point in
 * the selected level, plays the sit animation and is destroyed one second later.
 */
using UnityEngine;

public class CivilianController : MonoBehaviour {

    float timer = 5;
    int timerToHide;
    GameSceneController gameSceneController;
    int spowningPointIndex;
    GameObject playerPos;
    private Animator anim;
    private int IndexAnimator = 1;
    public AudioClip[] civilAudio;
    public Material[] CivilTexture;
    public SkinnedMeshRenderer upperBody;
    public SkinnedMeshRenderer lowerBody;
	void Awake ()
    {
        anim = GetComponent<Animator>();
        // Random.Range(1, 3) gives 1 or 2, so civilAudio needs two clips, read at index 0 or 1,
        // and the Animator needs canShout1 and canShout2.
        IndexAnimator = Random.Range(1, 3);
        GetComponent<AudioSource>().clip = civilAudio[IndexAnimator-1];
        GetComponent<AudioSource>().Play();
        anim.SetBool("canShout" + IndexAnimator, true);
        // Only a name starting with "Civilian_Male" uses the second material slot and four textures;
        // every other name uses the main material and two.
        if (gameObject.name.StartsWith("Civilian_Male")) {
            int random = Random.Range(0, 2);
            if (random == 0)
            {
                upperBody.materials[1].mainTexture = CivilTexture[0].mainTexture;
                lowerBody.materials[1].mainTexture = CivilTexture[1].mainTexture;
            }
            else
            {
                upperBody.materials[1].mainTexture = CivilTexture[2].mainTexture;
                lowerBody.materials[1].mainTexture = CivilTexture[3].mainTexture;
            }
        }
        else
        {
            upperBody.material.mainTexture = CivilTexture[0].mainTexture;
            lowerBody.material.mainTexture = CivilTexture[1].mainTexture;
        }
	}
	void Start () {
        timer = 5f;
        gameSceneController = FindObjectOfType<GameSceneController>();
        string[] civilianName = gameObject.name.Split('_');
        // The third '_' token is the spawn point index; "Civilian_Male_4", for example, gives 4.
        // The name needs at least three tokens and a numeric third one.
        spowningPointIndex = System.Convert.ToInt16(civilianName[2]);
        playerPos = GameObject.FindGameObjectWithTag("PlayerPosition");
        // Awake has already started the clip, so it is stopped here when sound is switched off.
        if (!Constants.isSoundOn()) {
                GetComponent<AudioSource>().Stop();
        }

    }	
	void Update ()
    {
        timer -= Time.deltaTime;
        transform.LookAt(playerPos.transform);
        // Zeroing the X and Z angles after LookAt keeps the civilian upright and turning only on
        // yaw.
        gameObject.transform.localEulerAngles = new Vector3(0f, gameObject.transform.localEulerAngles.y, 0f);
        // Once the timer passes zero, this branch runs on every frame until the delayed Destroy
        // removes the object about a second later.
        if (timer < 0) {
                gameSceneController.selectedLevel.SpowningPointFree(spowningPointIndex);
                gameObject.GetComponent<Animator>().SetBool("canSit", true);
                Destroy(gameObject, 1f);
        }
    }
}
