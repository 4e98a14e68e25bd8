/*
 * Shows the item in the processor: its number, a panel that is shown and hidden, and a progress
 * slider.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProcessorTimer : MonoBehaviour
{

    [SerializeField]
    private Slider slider;

    [SerializeField]
    private Text itemField;

    [SerializeField]
    private GameObject item;

    public void StartCounting(int itemNumber)
    {
        itemField.text = itemNumber.ToString();
        item.SetActive(true);
    }

    public void StopCounting()
    {
        item.SetActive(false);
    }

    public void SetSliderValue(float actualTime, float MaxTimeToProcess)
    {
        // Percent of processing time left; e.g. 3 seconds of 12 gives 25.
        slider.value = (100 * actualTime) / MaxTimeToProcess;
    }
}
