/*
 * Shows one order in the queue UI: its item number, an animator position driven by its index, and
 * a slider for how long it may still wait. The queue controller assigns orders with SetItem, moves
 * them forward with DecreaseIndex and retires them with Desabilitate.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemDisplayer : MonoBehaviour
{
    [SerializeField]
    private Text text;

    [SerializeField]
    private Slider slider;

    [SerializeField]
    private Animator animator;

    [SerializeField]
    private PlayerSatisfaction playerSatisfaction;

    [SerializeField]
    private GameObject item;

    private float timeLeft;
    private int itemNumber;
    private int itemIndex;
    private float maxTimeToBeProcessed;

    public bool Active { get; private set; } = true;

    public void SetItem(float maxTimeToBeProcessed, int itemNumber, int itemIndex)
    {
        this.itemIndex = itemIndex;
        this.animator.SetInteger("index", this.itemIndex);
        this.text.text = itemNumber.ToString();
        this.maxTimeToBeProcessed = maxTimeToBeProcessed;
        this.itemNumber = itemNumber;
        this.timeLeft = maxTimeToBeProcessed;
        this.slider.value = 100;
    }

    public void Update()
    {
        // Only the two front positions, indices 0 and 1, count down; orders further back wait
        // without losing time.
        if (this.itemIndex < 2)
        {
            this.timeLeft -= Time.deltaTime;
            SetSliderValue();
            if (this.timeLeft < 0)
            {
                LoseLife();
            }
        }
    }

    private void SetSliderValue()
    {
        // Percent of waiting time left; e.g. 2 seconds left of 8 gives 25.
        slider.value = (100 * this.timeLeft) / this.maxTimeToBeProcessed;
    }

    public void DecreaseIndex()
    {
        this.itemIndex -= 1;
        this.animator.SetInteger("index", this.itemIndex);
    }
    public void Desabilitate()
    {
        this.Active = false;
        this.item.SetActive(false);
    }

    private void LoseLife()
    {
        // The countdown restarts at full, so an order left unserved costs one life per full
        // period. Passing the number lets PlayerSatisfaction eject a matching item from the
        // processor.
        this.timeLeft = this.maxTimeToBeProcessed;
        this.playerSatisfaction.LoseLife(this.itemNumber);
    }

    public bool ItemIs(int itemNumber)
    {
        return this.itemNumber == itemNumber;
    }

    internal int GetIndex()
    {
        return itemIndex;
    }
}
