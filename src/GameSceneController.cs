using UnityEngine;

public class GameSceneController : MonoBehaviour {

    [HideInInspector]
    public int selectedMissionNo;
    public LevelController selectedLevel;
    public static int WavesCounter;
    public GameObject[] enemyPrefabs;
    public GameObject[] civilianPrefabs;
    int enemiesSent;
    int enemiesDie;

    void Awake()
    {
        selectedMissionNo = Singleton<GameController>.Instance.SelectedMission;
    }
    void Start()
    {
        MoreEnemiesInitialize();
    }
    /// <summary>
    /// Fills the free spawning points with the level's enemies still to come, then puts a civilian on
    /// a point still free.
    /// </summary>
    public void MoreEnemiesInitialize()
    {
        if (enemiesSent >= EnemyController.TotalEnemyLive)
        {
            return;
        }
        WavesCounter = 0;
        int point;
        while (enemiesSent < EnemyController.TotalEnemyLive && (point = selectedLevel.TakeSpowningPoint()) != -1)
        {
            Spawn(enemyPrefabs[Random.Range(0, enemyPrefabs.Length)], point);
            enemiesSent++;
            WavesCounter++;
        }
        point = selectedLevel.TakeSpowningPoint();
        if (point != -1)
        {
            Spawn(civilianPrefabs[Random.Range(0, civilianPrefabs.Length)], point);
        }
    }
    // The clone is named prefab_index, the form the enemy and civilian scripts read their point from.
    void Spawn(GameObject prefab, int point)
    {
        GameObject clone = Instantiate(prefab, selectedLevel.spowningPoints[point].position, Quaternion.identity) as GameObject;
        clone.name = prefab.name + "_" + point;
    }
    public void UpdateTotalEnemiesDie(int spowningIndex)
    {
        selectedLevel.SpowningPointFree(spowningIndex);
        WavesCounter--;
        enemiesDie++;
        if (enemiesDie == EnemyController.TotalEnemyLive)
        {
            FindObjectOfType<GamePopUp>().GameClear();
        }
    }
}
