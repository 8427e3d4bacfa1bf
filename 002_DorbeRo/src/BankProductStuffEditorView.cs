/*
 * Editor row for one content item of a bank product. It shows the item's quantity in an input
 * field with its icon, writes parsed edits back to the item, and can remove the item from its
 * product and destroy itself. The remove button is shown only while Left Shift is held, and Update
 * checks this every frame.
 */
using TelreVex.Wonderland;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BankProductStuffEditorView : MonoBehaviour
{
    [SerializeField] private TMP_InputField _inputQuantity;
    [SerializeField] private Image _image;
    [SerializeField] private GameObject _closeButton;

    private BankProductItem.BankProductStuff _stuff;
    private BankProductEditorView _productView;

    private void Awake()
    {
        _closeButton.SetActive(false);    
    }

    public void Init(BankProductEditorView productView, BankProductItem.BankProductStuff stuff)
    {
        _stuff = stuff;
        _productView = productView;

        _inputQuantity.text = stuff.Quantity.ToString();
        _image.sprite = productView.GetStuffImage(stuff.Type);
    }

    public void OnInputFieldEndEdit()
    {
        int quantity;

        // Text that is not a whole number leaves the stored quantity unchanged. The product's full
        // content list is logged either way.
        if (int.TryParse(_inputQuantity.text, out quantity))
            _stuff.SetQuantity(quantity);

        Debug.Log(_productView.BankProductItem.StuffListToString);
    }

    public void OnClickRemoveStuff()
    {
        _productView.BankProductItem.RemoveStuff(_stuff.Type);

        Destroy(this.gameObject);
    }

    private void Update()
    {
        _closeButton.SetActive(Input.GetKey(KeyCode.LeftShift));    
    }
}
