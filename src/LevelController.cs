using UnityEngine;

public class LevelController : MonoBehaviour
{
    public int[] totalNoOffEnemies;
    public int[] EnemiesGenerateSpeed;
    public static int EachLevelEnemies;
    void Awake()
    {
        CheckToLoadLevel();
    }
    /// <summary>
    /// Mission 1 uses the level number minus one as the array index; for example level 3 reads
    /// index 2.
    /// </summary>
    void CheckToLoadLevel() {
        #region mission 1
        if(Singleton<GameController>.Instance.SelectedMission == 1){
            EnemyController.TotalEnemyLive = totalNoOffEnemies[Singleton<GameController>.Instance.SelectedLevel - 1];
            EnemyController.EnemyGenerateSpeed = EnemiesGenerateSpeed[Singleton<GameController>.Instance.SelectedLevel - 1];
            EachLevelEnemies = EnemyController.TotalEnemyLive;
        }
        else if(Singleton<GameController>.Instance.SelectedMission == 2){
            // Mission 2 data starts at index 14, so level 1 reads index 14 and level 3 reads index
            // 16.
            int missionSkipNo = 14 + Singleton<GameController>.Instance.SelectedLevel - 1;
            EnemyController.TotalEnemyLive = totalNoOffEnemies[missionSkipNo];
            // EachLevelEnemies is set only for mission 1 and keeps its old value otherwise.
            EnemyController.EnemyGenerateSpeed = EnemiesGenerateSpeed[missionSkipNo];
        }       

        print("EnemyController.TotalEnemyLive " + EnemyController.TotalEnemyLive);
        print("EnemyController.EnemyGenerateSpeed " + EnemyController.EnemyGenerateSpeed);
        #endregion
       
    }
}
