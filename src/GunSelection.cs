/*
 * Runs the gun selection screen. On enable it sets the title, writes default ownership keys (gun 0
 * owned, the others not), shows buy or play controls for the current gun, shows the cash total and
 * logs the screen. The arrow switches between guns 0 and 1 and stores the choice in
 * GameController.SelectedGun, which EnemyCamera and ConfirmationPopUp read. Buy opens the
 * confirmation or not-enough-cash popup depending on a 15000 threshold. Play shows the loading
 * panel and loads PlayScene 0.2 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class GunSelection : MonoBehaviour {

	MainMenuUiController mainmenuUIController;
    

	public Text title;
	public Text totalCash;
    private int index = 0;
    
    public GameObject loadingPanel;
    public GameObject[] gunsList;
    public GameObject[] statsList;
    public GameObject playbtn;
    public GameObject buybtn;
    public GameObject price;
    

	void OnEnable() {
		title.text = "GUN SELECTION";
        InitializeGunStatus();
        CheckGunPurchasedStatus();
		totalCash.text = Constants.GetTotalCash().ToString ();
        IntegrationManager.Instance.Analytics.LogScreen("Gun Selection");
	}
	void Start()
	{
		mainmenuUIController = FindObjectOfType<MainMenuUiController>();      
	}
    void InitializeGunStatus()
    {
        // Ownership is stored as "Gun_<index>" = 1 for owned and 0 for not owned.
        for (int i = 0; i < gunsList.Length; ++i)
        {
            if (i == 0)
            {
                // HasKey means only a missing key is written, so a purchase saved earlier is never
                // reset.
                if (!PlayerPrefs.HasKey("Gun_" + i))
                {
                    PlayerPrefs.SetInt("Gun_" + i, 1);
                }
            }
            else {
                if (!PlayerPrefs.HasKey("Gun_" + i))
                {
                    PlayerPrefs.SetInt("Gun_" + i, 0);
                }
            }
        }
    }
    public void ArrowPressed()
    {
        Singleton<GameController>.Instance.soundContoller.PlayBtnSound();
        for (int i = 0; i < gunsList.Length; ++i)
        {
            gunsList[i].SetActive(false);
            statsList[i].SetActive(false);
        }
        // The index only toggles between 0 and 1, so only the first two guns are reachable.
        // statsList must be at least as long as gunsList, because the loop above indexes both.
        if (index == 0)
        {
            index = 1;
        }
        else
        {
            index = 0;
        }

        gunsList[index].SetActive(true);
        statsList[index].SetActive(true);
        CheckGunPurchasedStatus();
        Singleton<GameController>.Instance.SelectedGun = index;
    }

    void CheckGunPurchasedStatus()
    {
        // OnEnable runs InitializeGunStatus first, so the key already exists when this reads it.
        if (PlayerPrefs.GetInt("Gun_" + index) == 0)
        {
            buybtn.SetActive(true);
            price.SetActive(true);
            playbtn.SetActive(false);
        }
        else
        {
            buybtn.SetActive(false);
            price.SetActive(false);
            playbtn.SetActive(true);
        }
    }
    IEnumerator WaitforSeconds() {        
        yield return new WaitForSeconds(0.2f);
        // LoadScene takes effect on the next frame, so the banner is still hidden in this one.
        SceneManager.LoadScene("PlayScene");
        IntegrationManager.Instance.HideBanner();
    }
    public void PlayBtnPressed()
    {        
        Singleton<GameController>.Instance.soundContoller.PlayBtnSound();
        gunsList[index].SetActive(false);
        StartCoroutine(WaitforSeconds());  
        loadingPanel.SetActive(true);
    }

    public void BuyBtnPressed()
    {
        // The 15000 threshold matches the amount YesBtn deducts, so a confirmed purchase never
        // drives cash below zero.
        if (Constants.GetTotalCash() >= 15000)
        {
            mainmenuUIController.gunselectionUI.SetActive(false);
            mainmenuUIController.confirmationUI.SetActive(true);
            mainmenuUIController.popUpNumber = 6;
        }
        else {
            mainmenuUIController.gunselectionUI.SetActive(false);
            mainmenuUIController.notenoughcashUI.SetActive(true);
            mainmenuUIController.popUpNumber = 7;
        }
    }

	public void UpdateCashUI(){
		totalCash.text = Constants.GetTotalCash().ToString ();
	}
}
