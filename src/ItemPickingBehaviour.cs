/*
 * Lets a player pick up and drop items with a configurable button. Trigger contact records the
 * last item touched. A press drops the held item or, if nothing is held, picks up the hovered one.
 * While held, the item follows the hand position each frame, and the animator's "pega" flag shows
 * whether something is held.
 */
using UnityEngine;

public class ItemPickingBehaviour : MonoBehaviour
{

    [SerializeField]
    private string Fire;

    [SerializeField]
    private Transform handPosition;

    [SerializeField]
    private Animator animator;

    private bool itemHovered;
    private bool itemPicked;
    private GameObject pickedItem;
    private GameObject hoveredItem;

    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Item")
        {
            itemHovered = true;
            // Only the last item touched is kept, and leaving any item clears the hover flag even
            // if another is still inside the trigger.
            hoveredItem = other.gameObject;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Item")
        {
            itemHovered = false;
        }
    }

    private void Update()
    {
        if (Input.GetButtonDown(Fire))
        {
            // Dropping is checked first, so a single press never swaps one item for another.
            if (itemPicked)
            {
                pickedItem.GetComponent<ItemBehaviour>().ReleaseItem();
                itemPicked = false;
            }
            else if (itemHovered)
            {
                ItemBehaviour itemBehaviour = hoveredItem.GetComponent<ItemBehaviour>();
                // Skips an item already held by someone else, or one already consumed whose trigger
                // never reported an exit.
                if (itemBehaviour.isNotPicked() && itemBehaviour.isNotDestroyed())
                {
                    pickedItem = hoveredItem;
                    itemBehaviour.PickItem(transform.position);
                    itemPicked = true;
                }
            }
        }
        if (itemPicked)
        {
            pickedItem.transform.position = handPosition.position;
        }
        // Set every frame, so the animation always matches the held state.
        animator.SetBool("pega", itemPicked);
    }
}
