/*
 * Spawns an item of a fixed number whenever its linked slot is free. The item appears ten units
 * above the slot and falls in, and a latch allows one spawn per free period, reset once the slot
 * is taken. Each item gets its art and processing time from its number.
 */
using UnityEngine;

public class ItemSpawningBehaviour : MonoBehaviour
{

    [SerializeField]
    private GameObject itemToInstantiate;

    [SerializeField]
    [Range(1, 8)]
    private int itemNumber = 1;

    [SerializeField]
    private ItemSlottingBehaviour itemSlotting;

    [SerializeField]
    private GameOptions gameOptions;

    private bool stopInstantiating;
    private Vector3 positionToSpawn;

    private void Start()
    {
        this.positionToSpawn = this.itemSlotting.GetPositionToSlot();
        this.positionToSpawn = new Vector3(this.positionToSpawn.x, this.positionToSpawn.y + 10, this.positionToSpawn.z);
    }

    private void Update()
    {
        if (this.itemSlotting.IsAvailable())
        {
            if (!this.stopInstantiating)
            {
                // Latch: after one spawn, nothing more spawns until the slot has been taken and
                // freed again.
                this.stopInstantiating = true;
                GameObject item = Instantiate(itemToInstantiate, positionToSpawn, new Quaternion(0, -180, 0, 0));
                item.GetComponent<ItemStyle>().SetNumber(this.itemNumber);
                item.GetComponent<ItemBehaviour>().SetNumber(this.itemNumber, this.gameOptions.GetTimeInProcessorByNumber(this.itemNumber));
            }
        }
        else
        {
            this.stopInstantiating = false;
        }

    }
}
