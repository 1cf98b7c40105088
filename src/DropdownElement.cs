/*
 * When the toggle starts on, its label text, the second child, is coloured with `selectedColor`.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
[RequireComponent(typeof(Toggle))]
public class DropdownElement : MonoBehaviour {

    public Color selectedColor;

    private void Start()
    {
        if(GetComponent<Toggle>().isOn)
        {
            transform.GetChild(1).GetComponent<TextMeshProUGUI>().color = selectedColor;
        }
    }
}
