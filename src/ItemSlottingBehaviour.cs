/*
 * A spot that holds one item at a time. Any free, live item touching its trigger is snapped into
 * place, and the slot stays taken until Release is called. Optional flags make it send OnSlot and
 * OnRelease to other components on the same object, which is how the processor learns of items.
 * Spawners poll IsAvailable to decide when to spawn a replacement.
 */
using UnityEngine;

public class ItemSlottingBehaviour : MonoBehaviour
{

    [SerializeField]
    private bool reSlotable;

    [SerializeField]
    private bool available = true;

    [SerializeField]
    private Transform slotPosition;

    [SerializeField]
    private bool isSlotTrigger;

    [SerializeField]
    private bool isReleaseTrigger;

  
    private Vector3 position;
    private int itemNumber;

    public void Awake()
    {
        // The position is cached once, so moving slotPosition later does not move the slot.
        position = slotPosition.position;
    }

    private void OnTriggerStay(Collider collider)
    {
        ItemBehaviour itemBehaviour = collider.GetComponent<ItemBehaviour>();
        if (available && collider.tag == "Item" && itemBehaviour.IsAvailable() && itemBehaviour.isNotDestroyed())
        {
            // Claimed before slotting, so no second item can take it in the meantime.
            available = false;
            itemBehaviour.SlotItem(this);
            if (isSlotTrigger)
            {
                // SendMessage reaches every component on this object that has an OnSlot method,
                // such as ItemProcessingBehaviour.
                gameObject.SendMessage("OnSlot", itemBehaviour);
            }
        }
    }

    public void Release()
    {
        available = true;
        if (isReleaseTrigger)
        {
            gameObject.SendMessage("OnRelease");
        }
    }

    public bool IsNotAvailable()
    {
        return !available;
    }

    public bool IsAvailable()
    {
        return available;
    }

    public Vector3 GetPositionToSlot()
    {
        return new Vector3(position.x, position.y, position.z);
    }

    public bool IsReSlotable()
    {
        return reSlotable;
    }
}
