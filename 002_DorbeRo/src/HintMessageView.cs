/*
 * Writes a string into the TextMeshProUGUI on the same object, which is cached in Awake.
 */
using TMPro;
using UnityEngine;

public class HintMessageView : MonoBehaviour
{
    private TextMeshProUGUI _localTextfield;

    private void Awake()
    {
        CacheComponents();
    }

    private void CacheComponents()
    {
        _localTextfield = GetComponent<TextMeshProUGUI>();
    }

    public void View(string message)
    {
        _localTextfield.text = message;
    }
}
