/*
 * Shows end-of-game, pause and message popups by instantiating prefabs under this object, and
 * spawns coin bursts. GameOver freezes time and shows its popup once. GameClear enables the
 * completion scene with one civilian chosen by mission and, 3 seconds later, freezes time and
 * shows the clear popup. OncePlay is shared with the civilian-kill message, so if a civilian was
 * shot first, the clear step shows the game-over popup instead. Pause hides the gun, freezes time,
 * shows the pause UI and requests an ad.
 */
using UnityEngine;

public class GamePopUp : MonoBehaviour {
    public GameObject gameOver;
    public GameObject gameClear;
    public GameObject MsgPanel;
    public GameObject pauseUI;
    public Transform Parent;
    public GameObject LevelCompletetionFire;
    public GameObject coin_Prefab;
    public GameObject popUpGeneric;
    Transform hitPoint;
    int CoinCounter;
    bool OncePlay = true;
    bool OncePlayGameOver = true;

    void Awake()
    {
        // The gun is found through the scene's Firing component, so one must exist when this Awake
        // runs.
        GunEnableOrDisable(true);
    }

	// Use this for initialization
	void Start () {
	}
    public void CivilianKillToShowMsg() {
        // The first call to this method or to Delay_GameClear consumes OncePlay for both of them.
        if (OncePlay)
        {
            print("pop up show ");
            PopUpShow(MsgPanel);
            OncePlay = false;
        }
    }
    public void CoinShow(Transform pos) {
        hitPoint = pos;
        CoinCounter = 0;
        CoinsLoop();
    }
    public void CoinsLoop() {
        // The loop runs from 0 through 10 inclusive, so each burst spawns 11 coins.
        for (int i = 0; i <= 10; i++)
        {
            GameObject clone = Instantiate(coin_Prefab,transform.position,transform.rotation) as GameObject;
            // The hit transform's localPosition is copied, not its world position.
            clone.transform.localPosition = hitPoint.localPosition;
        }
    }
    public void GameOver()
    {
        // Time is frozen on every call, but the popup appears only on the first.
        Time.timeScale = 0f;
        if (OncePlayGameOver)
        {
            PopUpShow(gameOver);
            OncePlayGameOver = false;
        }
        if(IntegrationManager.Instance != null)
        IntegrationManager.Instance.Analytics.LogScreen("Game Over");
    }
    public void GameClear()
    {
        LevelCompletetionFire.SetActive(true);
        if (Singleton<GameController>.Instance.SelectedMission == 1)
        {
            LevelCompletetionFire.transform.FindChild("Civilian_1").gameObject.SetActive(true);
            LevelCompletetionFire.transform.FindChild("Civilian_1").localEulerAngles = new Vector3(0, 180, 0);
            LevelCompletetionFire.transform.FindChild("Civilian_2").gameObject.SetActive(false);
        }
        else
        {
            LevelCompletetionFire.transform.FindChild("Civilian_1").gameObject.SetActive(false);
            LevelCompletetionFire.transform.FindChild("Civilian_2").gameObject.SetActive(true);
            LevelCompletetionFire.transform.FindChild("Civilian_2").localEulerAngles = new Vector3(0, -90, 0);
        }
        // Invoke counts scaled time, so this delay does not advance while timeScale is 0.
        Invoke("Delay_GameClear",3);
    }
    void Delay_GameClear() {
        Time.timeScale = 0f;
        // If a civilian kill already used OncePlay, the game-over popup replaces the clear popup.
        if (OncePlay)
        {
            PopUpShow(gameClear);
            OncePlay = false;
            if (IntegrationManager.Instance != null)
                IntegrationManager.Instance.Analytics.LogScreen("GameClear");
        }
        else {
            PopUpShow(gameOver);
        }
    }
    void PopUpShow(GameObject PopUpName) {
        GameObject clone = Instantiate(PopUpName, transform.position, transform.rotation) as GameObject;
        // Passing false keeps the prefab's own local layout under this object instead of
        // preserving its world placement.
        clone.transform.SetParent(gameObject.transform, false);
    }
    public void PauseBtnClicked() {
        GunEnableOrDisable(false);
        Time.timeScale = 0f;
        PopUpShow(pauseUI);
        show_ads();
        IntegrationManager.Instance.Analytics.LogScreen("Game Pause");
    }
    public void GunEnableOrDisable(bool val)
    {
        FindObjectOfType<Firing>().Gun.SetActive(val);
    }

    #region Ads show
    void show_ads()
    {
        IntegrationManager.Instance.ShowStaticAd("Heyzapp");
    }

    #endregion
}
