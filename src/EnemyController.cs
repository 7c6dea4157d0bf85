/*
 * Spawns enemy prefab clones one per call at successive attach positions until a per-level total
 * is reached. LevelController writes the static total and speed in its Awake. Awake runs before
 * Start for scene objects, so Start copies the level's value.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    public GameObject enemy_prefab;
    GameObject[] EnemyOnLeftAttachPos, EnemyOnRightAttachPos;
    GameObject[] EnemyLeftPos, EnemyRightPos;
    int counter;
    int TotalEnemy;
    public static int TotalEnemyLive, EnemyGenerateSpeed;

    GameObject[] EnemyAttachPos;
    // Use this for initialization
    void Awake()
    {
        if (Singleton<GameController>.Instance.SelectedMission == 1)
        {
        }
    }

    // Use this for initialization
    void Start()
    {
        TotalEnemy = TotalEnemyLive;
        
    }
    void EnemyIntialize()
    {
        if (counter < TotalEnemy)
        {
            GameObject clone = Instantiate(enemy_prefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;            
            clone.transform.localScale = Vector3.one;
            clone.transform.localEulerAngles = new Vector3(0, -170, 0);            
            // The clone is placed at the attach position matching the counter, so EnemyAttachPos
            // needs at least TotalEnemy entries.
            clone.transform.position = EnemyAttachPos[counter].transform.position;
        }
        else
        {
            // CancelInvoke stops every pending Invoke on this component, which ends any repeating
            // call to this method once the total is reached.
            CancelInvoke();
        }
        counter++;
        print("EnemyIntialize " + counter);
    }

}
