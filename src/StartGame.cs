/*
 * A button callback that loads the scene named "surfing", replacing the current scene.
 */
using UnityEngine;

public class startGame : MonoBehaviour {

    public void startTheGame()
    {
        Debug.Log("startgame");
        Application.LoadLevel("surfing");
    }
}
