/*
 * Processes the item placed in this object's slot. The sibling ItemSlottingBehaviour sends OnSlot,
 * which reads the item's processing time and shows the timer. Update then counts down and, when
 * done, hands the item to the queue controller, frees the slot and hides the timer. PopItem ejects
 * the current item to a set point without processing it. In a scene without a queue controller,
 * finishing an item wins the game.
 */
using UnityEngine;

public class ItemProcessingBehaviour : MonoBehaviour
{
    [SerializeField]
    private ProcessorTimer timer;

    [SerializeField]
    private Transform positionToPop;

    [SerializeField]
    [Range(0.1f, 1f)]
    private float processingSpeed = 0.2f;

    [SerializeField]
    private ScreenControllingScript ScreenControllingScript;
    private ItemSlottingBehaviour slot;
    private ItemQueueController queueControler;
    private bool hasItem;
    private ItemBehaviour itemToProcess;
    private float timeToProcess;
    private float maxTimeToProcess;
    /// <summary>
    /// One-second pause after each release before the next countdown may start; because it starts
    /// at 1, it also delays the first item after the scene loads.
    /// </summary>
    private float cleaningTime = 1f;

    private void Start()
    {
        slot = GetComponent<ItemSlottingBehaviour>();
        queueControler = FindObjectOfType<ItemQueueController>();
    }

    public void OnSlot(ItemBehaviour itemToProcess)
    {
        this.itemToProcess = itemToProcess;
        this.maxTimeToProcess = itemToProcess.TimeToProcess();
        this.timeToProcess = maxTimeToProcess;
        timer.StartCounting(itemToProcess.GetNumber());
        hasItem = true;
    }

    private void Update()
    {
        cleaningTime -= Time.deltaTime;
        if (hasItem && cleaningTime < 0)
        {
            // Processing runs slower than real time; e.g. a 10-second item at speed 0.2 takes 50
            // real seconds.
            timeToProcess -= Time.deltaTime * processingSpeed;
            timer.SetSliderValue(timeToProcess, maxTimeToProcess);
            if (timeToProcess < 0)
            {
                // With no queue controller in the scene, finishing a single item is enough to win.
                if (queueControler != null)
                {
                    queueControler.ProcessItem(itemToProcess);
                    slot.Release();
                    Release();
                }
                else {
                    ScreenControllingScript.WinGame();
                }
            }
        }
    }

    /// <summary>
    /// Reached by message from the slot on release when that slot is set as a release trigger.
    /// </summary>
    private void OnRelease()
    {
        Release();
    }

    public void PopItem()
    {
        // Moves by the world offset to positionToPop, whatever the item's rotation, landing the item
        // there before it is released back to physics.
        itemToProcess.transform.Translate(positionToPop.position - itemToProcess.transform.position, Space.World);
        itemToProcess.ReleaseItem();
        // If the slot is a release trigger, this also sends OnRelease, which clears hasItem and
        // hides the timer.
        slot.Release();
    }

    private void Release()
    {
        hasItem = false;
        cleaningTime = 1f;
        timer.StopCounting();
    }

    /// <summary>
    /// Null when empty, so callers can tell an empty processor apart from any item number.
    /// </summary>
    public int? GetNumber()
    {
        if (hasItem)
        {
            return itemToProcess.GetNumber();
        }
        return null;
    }
}
