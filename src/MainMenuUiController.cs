/*
 * Hides the confirmation pop-up when popUpNumber is 6, or the not-enough-cash pop-up when it is 7,
 * then shows the gun selection panel again whatever the number.
 */
using UnityEngine;

public class MainMenuUiController : MonoBehaviour {

    public GameObject gunselectionUI;
    public GameObject confirmationUI;
    public GameObject notenoughcashUI;
    [HideInInspector]
    public int popUpNumber;

    public void ClosePopUp()
    {
        if (popUpNumber == 6)
        {
            confirmationUI.SetActive(false);
        }
        else if (popUpNumber == 7)
        {
            notenoughcashUI.SetActive(false);
        }
        gunselectionUI.SetActive(true);
    }
}
