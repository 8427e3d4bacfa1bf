/*
 * Editor row for one bank product. Init copies the item's fields into the input fields, applies
 * its collapsed state and type colour, and builds one child row per stuff entry. End-edit and
 * button handlers write changes back through the item's setters and then refresh the matching part
 * of the UI. Adding a stuff type rebuilds every row from the item's list. Close and copy hand the
 * item to the BankEditor. Init must run before any handler, because each of them reads
 * BankProductItem or _bankEditor.
 */
using TelreVex.Wonderland;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BankProductEditorView : MonoBehaviour
{
    /// <summary>
    /// Overwritten by Init. Supplies the stuff sprites and type colours, and handles removing and
    /// copying products.
    /// </summary>
    [SerializeField] private BankEditor _bankEditor;
    [SerializeField] private TextMeshProUGUI _textType;
    [SerializeField] private TMP_InputField _inputTitle;
    [SerializeField] private TMP_InputField _inputPrice;
    [SerializeField] private TMP_InputField _inputPurchaseId;
    [SerializeField] private TMP_InputField _inputAppStoreId;
    [SerializeField] private TMP_InputField _inputGooglePlayId;
    [SerializeField] private GameObject _addStuffPanel;
    [SerializeField] private Transform _stuffPanel;
    [SerializeField] private GameObject _productStuffPrefab;
    [SerializeField] private GameObject _closeButton;
    [SerializeField] private GameObject _bottomPanel;
    [SerializeField] private Image _imgBack;
    [SerializeField] private GameObject _imgCollapce;
    [SerializeField] private Toggle _toggleEnable;
    [SerializeField] private GameObject _imgFront;

    [SerializeField] private GameObject _panelCopy;

    public BankProductItem BankProductItem { get; private set; }

    public void Init(BankProductItem item, BankEditor bankEditor)
    {
        BankProductItem = item;
        _bankEditor = bankEditor;
        _textType.text = item.Type.ToString();
        _inputTitle.text = item.Title;
        // Shown with two decimals, so 4.5 appears as "4.50". OnInputFieldEndEdit parses it back.
        _inputPrice.text = item.Price.ToString("0.00");
        _inputPurchaseId.text = item.Id;
        _inputAppStoreId.text = item.AppStoreId;
        _inputGooglePlayId.text = item.GPlayId;
        _toggleEnable.isOn = item.IsEnable;
        SetCollapsed(item.IsCollapsed);
        _imgBack.color = GetColorByProductType(item.Type);
        // Stuff rows are built last, after the header fields are filled.
        LoadStuff(item);
    }

    /// <summary>
    /// Hides the copy panel that ShowPanelCopy made visible.
    /// </summary>
    public void OnFinishShowCopyAnimation()
    {
        _panelCopy.SetActive(false);
    }

    public void ShowPanelCopy()
    {
        _panelCopy.SetActive(true);
    }

    private void LoadStuff(BankProductItem product)
    {
        // Old rows are cleared first, so calling this again does not stack duplicate rows.
        ClearStuffPanel();
        foreach (var stuff in product.StuffList)
        {
            // Each row gets this view so it can call back, for example to GetStuffImage.
            CreateStuffView(this, stuff);
        }
    }

    /// <summary>
    /// One handler serves every input. It matches the sender by reference, and an input that
    /// matches none is ignored. Text is trimmed first, so " abc " is stored as "abc".
    /// </summary>
    public void OnInputFieldEndEdit(TMP_InputField input)
    {
        string val = input.text.Trim();
        if (input == _inputTitle)
        {
            BankProductItem.SetTitle(val);
        }
        else if (input == _inputPurchaseId)
        {
            BankProductItem.SetId(val);
        }
        else if (input == _inputAppStoreId)
        {
            BankProductItem.SetAppStoreId(val);
        }
        else if (input == _inputGooglePlayId)
        {
            BankProductItem.SetGPlayId(val);
        }
        else if (input == _inputPrice)
        {
            float result;
            // float.TryParse follows the current culture. Text that does not parse leaves the
            // stored price unchanged, even though the field still shows what was typed.
            if (float.TryParse(val, out result))
            {
                BankProductItem.SetPrice(result);
            }
        }
    }

    /// <summary>
    /// Parameterless wrappers, so that each add button can be wired to one stuff type.
    /// </summary>
    public void OnClickAddCoins()
    {
        OnClickAddStuff(BankProductItem.EStuffType.Coins);
    }

    public void OnClickAddRoket()
    {
        OnClickAddStuff(BankProductItem.EStuffType.Roket);
    }

    public void OnClickAddBomb()
    {
        OnClickAddStuff(BankProductItem.EStuffType.Bomb);
    }

    public void OnClickAddCompass()
    {
        OnClickAddStuff(BankProductItem.EStuffType.Compass);
    }

    public void OnClickAddHammer()
    {
        OnClickAddStuff(BankProductItem.EStuffType.Hammer);
    }

    public void OnClickAddColorMagnet()
    {
        OnClickAddStuff(BankProductItem.EStuffType.ColorMagnet);
    }

    public void OnClickAddCrossFireworks()
    {
        OnClickAddStuff(BankProductItem.EStuffType.CrossFireworks);
    }

    public void OnClickAddRocketMaker()
    {
        OnClickAddStuff(BankProductItem.EStuffType.RocketMaker);
    }

    public void OnClickAddEndlessLife()
    {
        OnClickAddStuff(BankProductItem.EStuffType.EndlessLife);
    }

    public void OnClickShowAddStuffPanel()
    {
        // Toggles the stuff picker open or closed.
        _addStuffPanel.SetActive(!_addStuffPanel.activeSelf);
    }

    /// <summary>
    /// Closes the picker first. A type that is already in the list is ignored, so this path adds
    /// each type at most once, starting at quantity 1. After adding, all rows are rebuilt.
    /// </summary>
    public void OnClickAddStuff(BankProductItem.EStuffType type)
    {
        _addStuffPanel.SetActive(false);
        var item = BankProductItem.StuffList.Find(x => x.Type == type);
        if (item != null)
        {
            return;
        }

        BankProductItem.AddStuff(type, 1);
        LoadStuff(BankProductItem);
    }

    public void OnClickClose()
    {
        // The product is removed from the editor before the view is destroyed. Unity finishes the
        // Destroy at the end of the frame.
        _bankEditor.RemoveProduct(BankProductItem, this);
        Destroy(gameObject);
    }

    public void OnClickCopy()
    {
        _bankEditor.CopyProduct(BankProductItem, this.transform);
    }

    private void ClearStuffPanel()
    {
        Helper.ClearVisibleChildren(_stuffPanel);
    }

    private void CreateStuffView(BankProductEditorView productView, BankProductItem.BankProductStuff stuff)
    {
        // The instance is activated in case the prefab template is inactive. SetParent keeps world
        // scale by default, so local scale is reset to one afterwards.
        var tr = Instantiate(_productStuffPrefab).GetComponent<Transform>();
        tr.gameObject.SetActive(true);
        tr.SetParent(_stuffPanel);
        tr.localScale = Vector3.one;
        var view = tr.gameObject.GetComponent<BankProductStuffEditorView>();
        view.Init(productView, stuff);
    }

    public void OnClickButtonCollapse()
    {
        // Flips the stored flag, then redraws from the stored value.
        BankProductItem.SetCollapsed(!BankProductItem.IsCollapsed);
        SetCollapsed(BankProductItem.IsCollapsed);
    }

    private void SetCollapsed(bool isCollapsed)
    {
        _bottomPanel.SetActive(!BankProductItem.IsCollapsed);
        // When collapsed, the arrow icon is rotated 90 degrees on Z.
        _imgCollapce.transform.eulerAngles = isCollapsed ? new Vector3(0, 0, 90) : Vector3.one;
    }

    /// <summary>
    /// Redraws from the stored flag, for when the flag changed outside this view.
    /// </summary>
    public void UpdateCollapseState()
    {
        SetCollapsed(BankProductItem.IsCollapsed);
    }

    public void OnClickToggleEnable()
    {
        // Flips the item's flag. The _imgFront overlay is shown while the item is disabled.
        BankProductItem.SetEnable(!BankProductItem.IsEnable);
        SetEnable(BankProductItem.IsEnable);
    }

    private void SetEnable(bool isEnable)
    {
        _imgFront.SetActive(!isEnable);
    }

    #region Get Stuff Type Data

    /// <summary>
    /// Maps each stuff type to the sprite held by BankEditor. Any type not listed returns null.
    /// </summary>
    public Sprite GetStuffImage(BankProductItem.EStuffType type)
    {
        switch (type)
        {
            case BankProductItem.EStuffType.Coins:
                return _bankEditor.imgCoins;
            case BankProductItem.EStuffType.Roket:
                return _bankEditor.imgRoket;
            case BankProductItem.EStuffType.Bomb:
                return _bankEditor.imgBomb;
            case BankProductItem.EStuffType.Compass:
                return _bankEditor.imgCompass;
            case BankProductItem.EStuffType.Hammer:
                return _bankEditor.imgHammer;
            case BankProductItem.EStuffType.ColorMagnet:
                return _bankEditor.imgColorMagnet;
            case BankProductItem.EStuffType.CrossFireworks:
                return _bankEditor.imgCrossFireworks;
            case BankProductItem.EStuffType.RocketMaker:
                return _bankEditor.imgRocketMaker;
            case BankProductItem.EStuffType.EndlessLife:
                return _bankEditor.imgEndlessLife;
            default:
                return null;
        }
    }

    #endregion

    /// <summary>
    /// Pack and Bundle use editor colours. Every other type falls back to cyan.
    /// </summary>
    private Color GetColorByProductType(BankProductItem.EType type)
    {
        switch (type)
        {
            case BankProductItem.EType.Pack:
                return _bankEditor.clrProductPack;
            case BankProductItem.EType.Bundle:
                return _bankEditor.clrProductBundle;
            default:
                return Color.cyan;
        }
    }

    private void Update()
    {
        // Checked every frame, so the close button is visible only while Left Shift is held down.
        _closeButton.SetActive(Input.GetKey(KeyCode.LeftShift));
    }
}
