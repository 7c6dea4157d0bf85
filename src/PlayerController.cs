using UnityEngine;

public class PlayerController : MonoBehaviour {

    public bool IsReload;
    public int health = 100;

    /// <summary>
    /// Each enemy shot takes 5 of the player's health; the game is over once it runs out.
    /// </summary>
    void PlayerHealth()
    {
        health -= 5;
        if (health <= 0)
        {
            FindObjectOfType<GamePopUp>().GameOver();
        }
    }
}
