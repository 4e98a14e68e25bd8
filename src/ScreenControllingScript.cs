/*
 * Ends a level with a victory or game over screen, and on Start sets a 1920 by 1080 windowed
 * resolution.
 */
using UnityEngine;

public class ScreenControllingScript : MonoBehaviour
{
    [SerializeField]
    private GameObject VictoryScreen, GameOverScreen, QueueUi, player;

    private void Start()
    {
        Screen.SetResolution(1920, 1080, false);
    }

    public void WinGame()
    {
        this.StopQueue();
        this.VictoryScreen.SetActive(true);
    }

    public void ShowGameOverScreen()
    {
        this.StopQueue();
        this.GameOverScreen.SetActive(true);
    }

    /// <summary>
    /// Hiding the queue UI and the player stops their countdowns and input, since inactive objects
    /// get no Update.
    /// </summary>
    private void StopQueue()
    {
        this.QueueUi.SetActive(false);
        this.player.SetActive(false);
    }
}
