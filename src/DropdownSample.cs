/*
 * Shows both dropdowns' selected indices in a text label when a button is clicked, or an error
 * while the placeholder dropdown has nothing selected.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class DropdownSample : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private TMP_Dropdown dropdownWithoutPlaceholder;
    [SerializeField] private TMP_Dropdown dropdownWithPlaceholder;

    public void OnButtonClick()
    {
        // An index of -1 means nothing is chosen; with selections 2 and 0 the label reads
        // "Selected values:" then "2 - 0".
        text.text = dropdownWithPlaceholder.value <= -1
                  ? "Error: Please make a selection"
                  : "Selected values:\n" + dropdownWithoutPlaceholder.value + " - " + dropdownWithPlaceholder.value;
    }
}
