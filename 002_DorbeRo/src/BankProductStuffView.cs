/*
 * Shows one content item as an icon and a text label, both set through Init.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BankProductStuffView : MonoBehaviour
{
    [SerializeField] protected Image _icon;
	[SerializeField] protected TextMeshProUGUI _text;

	public void Init(Sprite sprite, string text)
    {
        _icon.sprite = sprite;
        _text.text = text;
    }
}
