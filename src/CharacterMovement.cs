/*
 * Drives one enemy: it faces the player position every frame, wears a random uniform texture
 * chosen by mission, and every 2 seconds fires its weapon launcher and messages the player to take
 * damage. Hits arrive through Update_EnemyHealth, which lowers health, redraws the health bar and
 * either plays a hit reaction or starts death. On death the enemy stops turning and attacking,
 * plays one of six death animations, and after 2 seconds is destroyed. It then reports its spawn
 * index, parsed from its name, to GameSceneController, and asks for more enemies once the static
 * wave counter reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;
using Tapjoy;

public class CharacterMovement : MonoBehaviour {
    [HideInInspector]
    public Transform target;
    GameObject player;

    public GameObject muzzle;
    GameObject bloodImg;
    float speed = 1;
    public AudioClip EnemyDieSound;
    public AudioClip PlayerDieSound;
    private bool isEnemyMove = true;
    GameObject playerPos;
    public GameObject bulletPos;
    public Texture[] EnemyTexture2;
    public GameObject EnemyBody;
    public GameObject EnemyBlood;
    public AudioClip special_Clip;
    public GameObject weaponLauncher;
    public GameObject EnemyHealthBar;
    bool EnemyLookAt = true;
    GameObject bullet_obj;
    public float EnemyHealth = 100;
    public Image EnemyHealthSlider;
    // Use this for initialization
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player1");
        bloodImg = GameObject.FindGameObjectWithTag("BloodImg");
        // HealthUpdate first runs 2 seconds after Start and then every 2 seconds; Unity stops the
        // repeat when this object is destroyed.
        InvokeRepeating("HealthUpdate", 2, 2);
        playerPos = GameObject.FindGameObjectWithTag("PlayerPosition");
        AssignEnemyUniform();
        SpecialSound();
        EnemyHealthBar.transform.localEulerAngles = new Vector3(0, 180, 0);
    }
    void SpecialSound() {
        // Splitting the name on '_' turns a name such as "1Enemy_3" into ["1Enemy", "3"]; only the
        // first token is compared here.
        string[] enemyName = gameObject.name.Split('_');       
        if (enemyName[0] == "1Enemy")
        {
            print("Hey you sound plays ...............");         
        }
    }
    void AssignEnemyUniform() {
        // Random.Range with ints excludes its maximum, so mission 1 picks texture 0 or 1 and any
        // other mission picks 2 or 3. EnemyTexture2 therefore needs at least four entries.
        int selectedMission = FindObjectOfType<GameSceneController>().selectedMissionNo;
        if (selectedMission == 1)
        {
            EnemyBody.GetComponent<SkinnedMeshRenderer>().material.mainTexture = EnemyTexture2[Random.Range(0, 2)];
            print("texture 0 apply");
        }
        else
        {
            EnemyBody.GetComponent<SkinnedMeshRenderer>().material.mainTexture = EnemyTexture2[Random.Range(2, 4)];
            print("texture 1 apply");
        }
    }

    void Update()
    {
        if (gameObject != null)
        {
            // EnemyLookAt is cleared in HealthCheck on death, so a dying enemy stops turning
            // toward the player.
            if (EnemyLookAt)
            {
                transform.LookAt(playerPos.transform);
            }
        }
    }

    void Enemy_Attack()
    {
        if (Constants.isSoundOn())
        {
        }        
    }
    public void BulletInstantiate() {
        weaponLauncher.GetComponent<WeaponLauncher>().Shoot();
    }
    void HealthUpdate()
    {
        // The shot and the shoot animation happen on every tick, but the damage message and the
        // sound below also need a living player and a living enemy.
        BulletInstantiate();
        gameObject.GetComponent<Animator>().SetBool("canShoot", true);
        if(player != null)
        {
            if (EnemyLookAt)
            {
                // DontRequireReceiver means no error is raised if nothing on the player handles
                // "PlayerHealth".
                player.SendMessage("PlayerHealth", SendMessageOptions.DontRequireReceiver);
                if (Constants.isSoundOn())
                {
                    GetComponent<AudioSource>().PlayOneShot(PlayerDieSound);
                }
            }
        }
    }
    public void EnemyBloodShow() {
        EnemyBlood.SetActive(true);        
    }
    public void Update_EnemyHealth(int healthReduceRate)
    {
        if (Constants.isSoundOn())
        {
            GetComponent<AudioSource>().PlayOneShot(EnemyDieSound);
        }       
        EnemyHealth -= healthReduceRate;
        // Health starts at 100, so the fill runs from 1 down to 0. With 20 damage per hit the
        // steps are 80, 60, 40, 20, 0, a kill on the fifth hit. With 35 damage they are 65, 30,
        // -5, a kill on the third hit.
        EnemyHealthSlider.fillAmount = EnemyHealth / 100f;
        HealthCheck();
    }
    void HealthCheck() {
        // Death is decided by the slider's fill rather than by EnemyHealth itself, so
        // EnemyHealthSlider must be assigned.
        if (EnemyHealthSlider.fillAmount <= 0)
        {
            EnemyLookAt = false;
            // Disabling the collider stops EnemyCamera's ray from hitting this enemy again, so
            // death cannot be triggered twice.
            gameObject.GetComponent<BoxCollider>().enabled = false;
            // The integer range 1..6 means the Animator needs bools from canDie1 to canDie6.
            int random = Random.Range(1, 7);
            gameObject.GetComponent<Animator>().SetBool("canDie"+random, true);
           
            Invoke("EnemyDestroy", 2f);
        }
        else
        {
            gameObject.GetComponent<Animator>().SetTrigger("canHit");
        }
    }   

    void EnemyDestroy() {
        // Destroy only takes effect at the end of the frame, so the lines below still run and can
        // still read the name.
        Destroy(gameObject);
        string[] enemyName = gameObject.name.Split('_');
        // The second name token must be numeric, as in "1Enemy_3", which gives index 3;
        // Convert.ToInt16 throws on anything else.
        int spowningIndex = System.Convert.ToInt16(enemyName[1]);
        FindObjectOfType<GameSceneController>().UpdateTotalEnemiesDie(spowningIndex);
        print("1-GameSceneController.WavesCounter " + GameSceneController.WavesCounter);
        // The static counter is read after this death has been reported, and a value of zero or
        // less triggers the next batch of enemies.
        if (GameSceneController.WavesCounter <= 0)
        {
            print("2-GameSceneController.WavesCounter " + GameSceneController.WavesCounter);
            FindObjectOfType<GameSceneController>().MoreEnemiesInitialize();
        }
    }
}
