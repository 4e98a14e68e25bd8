/*
 * Tracks one carried item: whether a player holds it, whether a slot holds it, and a vanish
 * countdown that runs only while it is neither. Players call PickItem and ReleaseItem and slots
 * call SlotItem; holding and slotting both pin the item by making its rigidbody kinematic. When a
 * free item's countdown ends, the item is moved back to the last re-slotable slot it sat in. If
 * there is no such slot, or that slot is taken, the player loses one life and the item is removed.
 * The spawner must call SetNumber so the processor knows the item's number and processing time.
 */
using UnityEngine;

public class ItemBehaviour : MonoBehaviour
{

    [SerializeField]
    private bool picked;

    [SerializeField]
    private bool slotted;

    [SerializeField]
    private float maxTimeToVanish = 4;

    [SerializeField]
    private float timeToVanish;

    private PlayerSatisfaction playerSatisfaction;
    private ItemSlottingBehaviour actualSlot;
    private ItemSlottingBehaviour slotToReslot;
    private Rigidbody rigidbody;
    private int number = 0;
    private bool isDestroyed = false;
    private float maxTimeToProcess;

    private void Start()
    {
        playerSatisfaction = FindObjectOfType<PlayerSatisfaction>();
        timeToVanish = maxTimeToVanish;
        rigidbody = GetComponent<Rigidbody>();
    }

    public bool IsPicked()
    {
        return picked;
    }

    public float TimeToProcess()
    {
        return maxTimeToProcess;
    }

    public bool IsSlotted()
    {
        return slotted;
    }

    public void ReSlotItem()
    {
       timeToVanish = maxTimeToVanish;
       // With no remembered slot, or one that is now occupied, the item is removed and a life is
       // lost, so two items never share one slot.
       if(slotToReslot == null || slotToReslot.IsNotAvailable()) {
            DestroyItem();
            return;
        }
        // Only the position is reset here; the slot's own trigger slots the item again once it is
        // touching and free.
        transform.position = slotToReslot.GetPositionToSlot();
    }

    public void PickItem(Vector3 position)
    {
        // Taking an item out of a slot frees that slot for another item.
        if (slotted)
        {
            slotted = false;
            actualSlot.Release();
        }
        picked = true;
        Pick(position);
    }

    public void ReleaseItem()
    {
        rigidbody.isKinematic = false;
        picked = false;
        slotted = false;
    }

    public bool isNotPicked()
    {
        return !picked;
    }

    public bool IsAvailable()
    {
        return !picked && !slotted;
    }

    public void SlotItem(ItemSlottingBehaviour slot)
    {
        if (!IsPicked())
        {
            slotted = true;
            actualSlot = slot;
            // Only re-slotable slots are remembered as the return point used by ReSlotItem.
            if (slot.IsReSlotable())
            {
                slotToReslot = actualSlot;
            }
            Pick(slot.GetPositionToSlot());
        }
    }

    /// <summary>
    /// Shared by picking and slotting: resets the vanish timer, snaps the item to the position,
    /// freezes physics and turns it to a fixed rotation.
    /// </summary>
    private void Pick(Vector3 position)
    {
        timeToVanish = maxTimeToVanish;
        transform.position = position;
        rigidbody.isKinematic = true;
        transform.rotation = Quaternion.Euler(0f, -180f, 0f);
    }
    public void Update()
    {
        // The countdown runs only while the item lies free; e.g. with maxTimeToVanish 4, an
        // untouched item is returned or removed after four seconds.
        if (!slotted && !picked)
        {
            timeToVanish -= Time.deltaTime;
            if (timeToVanish < 0)
            {
                ReSlotItem();
            }
        }
    }
    public void Process()
    {
        // Deactivating stops Update at once and the destroyed flag makes slots and players ignore
        // the item, while the object itself is destroyed two seconds later.
        gameObject.SetActive(false);
        isDestroyed = true;
        Destroy(gameObject, 2f);
    }

    public bool isNotDestroyed()
    {
        return !isDestroyed;
    }

    public void DestroyItem()
    {
        playerSatisfaction.LoseLife();
        Process();
    }

    /// <summary>
    /// number selects the order this item fills and its art; timeToProcess is the processor time
    /// read by TimeToProcess.
    /// </summary>
    public void SetNumber(int number, float timeToProcess)
    {
        this.number = number;
        maxTimeToProcess = timeToProcess;
    }

    public int GetNumber()
    {
        return number;
    }
}
