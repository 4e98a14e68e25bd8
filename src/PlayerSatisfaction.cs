/*
 * Keeps the player's life points and health bar. Vanishing items and orders that wait too long
 * both call LoseLife, and reaching zero shows the game over screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSatisfaction : MonoBehaviour
{
    [SerializeField]
    private Slider healthBar;

    [SerializeField]
    private int maxLifePoints = 10;

    [SerializeField]
    private ItemProcessingBehaviour ItemProcessingBehaviour;

    [SerializeField]
    private ScreenControllingScript ScreenControllingScript;


    private int lifePoints;

    public void Start()
    {
        lifePoints = this.maxLifePoints;
        healthBar.value = lifePoints;
    }

    public void LoseLife(int? itemNumber = null)
    {
        lifePoints--;
        healthBar.value = lifePoints;
        // Only exactly zero triggers game over; further losses go below zero without calling it
        // again.
        if (lifePoints == 0)
        {
            GameOver();
        }

        // When a timed-out order matches the item now in the processor, that item is ejected and
        // its progress is lost.
        var itemProcessed = this.ItemProcessingBehaviour.GetNumber();
        if(itemNumber.HasValue && itemProcessed.HasValue && itemProcessed == itemNumber)
        {
            this.ItemProcessingBehaviour.PopItem();
        }

    }

    private void GameOver()
    {
        this.ScreenControllingScript.ShowGameOverScreen();
    }


}
