/*
 * Shows the art for an item number; number 1 turns on art[0].
 */
using UnityEngine;

public class ItemStyle : MonoBehaviour
{

    [SerializeField]
    private GameObject[] art;

    public void SetNumber(int itemNumber)
    {
        art[itemNumber-1].SetActive(true);
    }
}
