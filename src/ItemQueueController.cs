/*
 * Builds and advances the queue of orders. Awake reads each item number's total waiting time,
 * pushes MaxNumberOfItems random numbers onto a stack and fills every displayer in list order.
 * ProcessItem runs when the processor finishes an item. It finds the frontmost displayer with that
 * number, moves the ones behind it forward, and refills the freed displayer from the stack or
 * retires it. The game is won once no displayer remains, and the processed item is consumed
 * whether or not it matched an order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ItemQueueController : MonoBehaviour
{

    [SerializeField]
    private GameOptions GameOptions;

    [SerializeField]
    private ScreenControllingScript screenControlling;

    [SerializeField]
    private List<ItemDisplayer> itemQueue = new List<ItemDisplayer>();

    private List<float> timeToBeProcessed;
    private int maxNumberOfItens = 8;
    private Stack<int> itemNumbers = new Stack<int>();

    public void Awake()
    {
        this.timeToBeProcessed = this.GameOptions.GetTimeToBeProcessed();
        this.maxNumberOfItens = this.GameOptions.MaxNumberOfItems;
        this.GenerateRandomValues();
        this.PopulateList();
    }

    private void PopulateList()
    {
        var itemIndex = 0;
        foreach (ItemDisplayer itemDisplayer in this.itemQueue)
        {
            int? itemNumber = this.GetNextItem();
            // The stack must hold at least as many numbers as there are displayers; the time list
            // is indexed by number minus one.
            itemDisplayer.SetItem(this.timeToBeProcessed[itemNumber.Value - 1], itemNumber.Value, itemIndex);
            itemIndex++;
        }

    }

    private void GenerateRandomValues()
    {
        for (int index = 0; index < this.maxNumberOfItens; index++)
        {
            // Integer Random.Range excludes its upper bound, so numbers run from 1 to
            // maxNumberOfItens; e.g. 8 gives 1 through 8.
            this.itemNumbers.Push(Random.Range(1, this.maxNumberOfItens + 1));
        }

    }

    private int? GetNextItem()
    {
        if (this.itemNumbers.Count > 0)
        {
            return this.itemNumbers.Pop();
        }
        return null;
    }

    internal void ProcessItem(ItemBehaviour itemToProcess)
    {
        int? itemIndex = null;
        // Takes the first listed displayer with that number; the list is kept sorted by index, so
        // that is the frontmost match.
        foreach (ItemDisplayer itemDisplayer in this.itemQueue)
        {
            if (itemDisplayer.ItemIs(itemToProcess.GetNumber()))
            {
                itemIndex = itemDisplayer.GetIndex();
                break;
            }
        }
        if (itemIndex != null)
        {
            foreach (ItemDisplayer itemDisplayer in this.itemQueue)
            {
                var actualItemIndex = itemDisplayer.GetIndex();
                if (actualItemIndex > itemIndex && itemIndex != null)
                {
                    itemDisplayer.DecreaseIndex();
                }
                else if (itemIndex.Equals(itemDisplayer.GetIndex()))
                {
                    int? itemNumber = this.GetNextItem();
                    if (itemNumber == null)
                    {
                        itemDisplayer.Desabilitate();
                    }
                    else
                    {
                        // The refilled displayer goes to index 4 at the back; e.g. serving index 1
                        // moves indices 2, 3 and 4 to 1, 2 and 3.
                        itemDisplayer.SetItem(this.timeToBeProcessed[itemNumber.Value - 1], itemNumber.Value, 4);
                    }
                }
            }

            // Drops retired displayers and sorts by index again so later searches find the
            // frontmost match first.
            this.itemQueue = this.itemQueue.Where(x => x.Active).OrderBy(x => x.GetIndex()).ToList();
        }

        itemToProcess.Process();

        // The list empties only after the stack is used up and every remaining order has been
        // served.
        if (this.itemQueue.Count == 0) {
            screenControlling.WinGame();
        }
    }

}
