/*
 * Sets up a level on Awake. It creates one taken flag per spawning point and copies the enemy
 * total and generation speed for the selected mission and level from per-level arrays into
 * EnemyController's statics. Spawning points are handed out by index through TakeSpowningPoint and
 * returned through SpowningPointFree, as civilians do after their timer.
 */
using UnityEngine;

public class LevelController : MonoBehaviour
{
    public int[] totalNoOffEnemies;
    public int[] EnemiesGenerateSpeed;
    public static int EachLevelEnemies;
    public Transform[] spowningPoints;
    bool[] spowningPointTaken;
    void Awake()
    {
        // The new flags all start false, so every spawning point begins free.
        spowningPointTaken = new bool[spowningPoints.Length];
        CheckToLoadLevel();
    }
    /// <summary>
    /// Takes the first free spawning point and returns its index, or -1 when all are taken.
    /// </summary>
    public int TakeSpowningPoint()
    {
        for (int i = 0; i < spowningPointTaken.Length; i++)
        {
            if (!spowningPointTaken[i])
            {
                spowningPointTaken[i] = true;
                return i;
            }
        }
        return -1;
    }
    public void SpowningPointFree(int index)
    {
        // The index must lie within spawningPoints; an index out of that range throws.
        spowningPointTaken[index] = false;
    }
    void CheckToLoadLevel() {
        #region mission 1
        if(Singleton<GameController>.Instance.SelectedMission == 1){
            // Mission 1 uses entries 0 to 13 by level, so level 3 reads index 2. Only this mission
            // sets EachLevelEnemies.
            EnemyController.TotalEnemyLive = totalNoOffEnemies[Singleton<GameController>.Instance.SelectedLevel - 1];
            EnemyController.EnemyGenerateSpeed = EnemiesGenerateSpeed[Singleton<GameController>.Instance.SelectedLevel - 1];
            EachLevelEnemies = EnemyController.TotalEnemyLive;
        }
        else if(Singleton<GameController>.Instance.SelectedMission == 2){
            // Mission 2 starts after 14 mission-1 entries, so level 1 reads index 14 and level 3
            // reads index 16. Both arrays need at least 14 + level entries.
            int missionSkipNo = 14 + Singleton<GameController>.Instance.SelectedLevel - 1;
            EnemyController.TotalEnemyLive = totalNoOffEnemies[missionSkipNo];
            EnemyController.EnemyGenerateSpeed = EnemiesGenerateSpeed[missionSkipNo];
        }       

        // Any other mission leaves the statics as they were, and these logs show those values.
        print("EnemyController.TotalEnemyLive " + EnemyController.TotalEnemyLive);
        print("EnemyController.EnemyGenerateSpeed " + EnemyController.EnemyGenerateSpeed);
        #endregion
       
    }
}
