/*
 * Presents a booster the player has just received. When the popup is enabled, the static item id
 * set through BoosterType is looked up in the shop catalogue to fill the name, description, icon
 * and a fixed quantity text. Claiming closes the popup and moves the game to the level-start
 * state.
 */
using TelreVex.MagicBakery;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Match2;

public class NewBoosterPopUp : BehaviourPopUp
{
    [SerializeField] TextMeshProUGUI _name;
    [SerializeField] Image _icon;
    [SerializeField] TextMeshProUGUI _quantity;
    [SerializeField] TextMeshProUGUI _discription;
    static GeneralItemId _generalItemId;
    /// <summary>
    /// Must be called before the popup is enabled, since OnEnable reads this id; being static, it
    /// is shared by all instances.
    /// </summary>
    public static void BoosterType(GeneralItemId generalItemId)
    {
        _generalItemId = generalItemId;
    }

    void OnEnable()
    {       
        SetPopUpContent();
    }

    public override void Show()
    {
        EnabledPopUp();
        base.Show();
    }

    private void SetPopUpContent()
    {
        ShopItem currentItem = ShopManager.Instance.ShopItems.Find(x => x.id == (int)_generalItemId);     

        // An id missing from the shop list leaves the previous texts and icon in place.
        if (currentItem != null)
        {
            _name.text = (currentItem.isLocalized) ? currentItem.visibleName.Localize(Localization.LocalesCategory.BuyBooster) : currentItem.visibleName;
            _quantity.text = "2";
            _discription.text = (currentItem.isLocalized) ? currentItem.description.Localize(Localization.LocalesCategory.BuyBooster) : currentItem.description;
            _icon.sprite = GameManager.Instance.shopPreviews.shopPreviews.Find(x => x.id == _generalItemId).previewImage;
        }
    }

    /// <summary>
    /// Empty body, so a return click does nothing here.
    /// </summary>
    protected override void OnReturnClick()
    { }
    public override void Hide()
    {
        base.Hide();
    }

    public void ClaimBooster()
    {
        SoundManager.Instance.PlaySfxSound("gui_button_sound_v4");
        base.CloseButton();
        TelreVex.MagicBakery.StateManager.Instance.ChangeState(StateType.LevelStart);
    }
}
