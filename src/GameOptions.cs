/*
 * Holds per-level settings set in the Inspector: window resolution, player speeds, and per-item
 * processor and waiting times indexed by item number minus one. Start pauses the game by setting
 * the time scale to zero and applies the resolution in windowed mode. ResumeGame sets the time
 * scale back to one.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameOptions : MonoBehaviour
{
    public int resolutionX = 1600;
    public int resolutionY = 900;

    public float PlayerMaxSpeed;
    public float PlayerMinimumSpeed;

    public List<float> TimeInProcessor;
    public List<float> TimeToBeProcessed;

    public int MaxNumberOfItems;

    /// <summary>
    /// Each entry is that item's processor time plus its waiting time, so both lists need at least
    /// MaxNumberOfItems entries; e.g. 3 plus 5 gives 8 seconds on the queue countdown.
    /// </summary>
    public List<float> GetTimeToBeProcessed()
    {
        List<float> result = new List<float>();
        for (int i = 0; i < this.MaxNumberOfItems; i++)
        {
            result.Add(this.TimeInProcessor[i] + this.TimeToBeProcessed[i]);
        }
        return result;
    }

    private void Start()
    {
        PauseGame();
        Screen.SetResolution(this.resolutionX, this.resolutionY, false);
    }

    public float GetTimeInProcessorByNumber(int itemNumber)
    {
        // Item numbers start at 1, so item 1 reads index 0.
        return GetTimeInProcessorByIndex(itemNumber - 1);
    }

    public float GetTimeInProcessorByIndex(int itemIndex)
    {
        return this.TimeInProcessor[itemIndex];
    }

    public void PauseGame() {
        Time.timeScale = 0;
    }
    public void ResumeGame() {
        Time.timeScale = 1;

    }
}
