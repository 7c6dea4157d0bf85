using UnityEngine;

public class GameController : MonoBehaviour {

    public SoundController soundContoller;
    [HideInInspector]
    public int SelectedGun;
    // The mission and level screens set these; without them the game starts at mission 1, level 1.
    [HideInInspector]
    public int SelectedMission = 1;
    [HideInInspector]
    public int SelectedLevel = 1;
}
