/*
 * Confirms a gun purchase. Enabling it shows the confirmation panel, Yes marks the currently
 * selected gun as owned, takes 15000 cash and shows the congratulation panel, and No closes the
 * popup through the main menu controller.
 */
using UnityEngine;

public class ConfirmationPopUp : MonoBehaviour {

    public GameObject confirmationPanel;
    public GameObject congratulationPanel;
    MainMenuUiController mainmenuUIController;
    void OnEnable()
    {
        confirmationPanel.SetActive(true);
        congratulationPanel.SetActive(false);
    }
    void Start() {
        mainmenuUIController = FindObjectOfType<MainMenuUiController>();
    }
    public void YesBtn()
    {
        confirmationPanel.SetActive(false);
        congratulationPanel.SetActive(true);
        PlayerPrefs.SetInt("Gun_" + Singleton<GameController>.Instance.SelectedGun, 1);
        // SetTotalCash adds the negative amount and floors the result at zero.
        Constants.SetTotalCash(-15000);
    }
    public void NoBtn()
    {
        mainmenuUIController.ClosePopUp();
        print("no btn click ");       
    }
}
