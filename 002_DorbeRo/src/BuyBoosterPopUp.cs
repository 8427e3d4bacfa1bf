/*
 * Popup offering the booster whose id is in ShopManager.idCurrentBooster. On show, it fills the
 * name, quantity, description, cost and icon from ShopManager's items and GameManager's previews,
 * and records analytics. If the player can afford it, buying pays in game currency and returns to
 * the last state on previosStates. Otherwise, it pushes the current state and opens the Bank,
 * where BankPopUp.UpdatePopUp completes the purchase once it can be bought.
 */
using UnityEngine;
using TelreVex.MagicBakery;
using Match3;
using ExtensionMethods;
using Localization;
using TMPro;
using UnityEngine.UI;
using DorbeRo.Match2;

public class BuyBoosterPopUp : BehaviourPopUp
{
    [SerializeField] private TextMeshProUGUI _name;
    [SerializeField] private Image _icon;
    [SerializeField] private TextMeshProUGUI _quantity;
    [SerializeField] private TextMeshProUGUI _description;
    [SerializeField] private TextMeshProUGUI _cost;
    #region override

    public override void Show()
    {
        EnablePopUp();
        base.Show();

        PlayerProgressManager.Instance.AddBankTransactionLocation(AnalyticsConstantEvents.BankTransactionLocations.BuyBooster);
        AnalyticService.WindowOpen(AnalyticsConstantEvents.Locations.BuyBooster.ToString());
        
    }

    #endregion

    private void EnablePopUp()
    {
        base.EnabledPopUp();
        // If no item matches the id, the labels keep whatever they showed before.
        ShopItem _item = ShopManager.Instance.ShopItems.Find(x => x.id == (int)ShopManager.Instance.idCurrentBooster);
        if (_item != null)
        {
            // Name and description go through localization only when the item's isLocalized flag
            // is set; otherwise the raw text is shown.
            _name.text = _item.isLocalized ? _item.visibleName.Localize(LocalesCategory.BuyBooster) : _item.visibleName;
            _quantity.text = "x" + _item.quantity;
            _description.text = _item.isLocalized ? _item.description.Localize(LocalesCategory.BuyBooster) : _item.description;
            _cost.text = Helper.GameMoneyToString(_item.cost);

            ShopPreview _shopPreview = GameManager.Instance.shopPreviews.shopPreviews.Find(x => x.id == ShopManager.Instance.idCurrentBooster);
            if (_shopPreview != null)
            {
                _icon.sprite = _shopPreview.previewImage;
            }
        }
    }

    public override void CloseButton()
    {
        // Needs at least one entry in previosStates; the last one is returned to and removed.
        StateType _tmp = ShopManager.Instance.previosStates[ShopManager.Instance.previosStates.Count - 1];
        StateManager.Instance.ChangeState(_tmp);
        ShopManager.Instance.previosStates.Remove(_tmp);
    }

    public void BuyBooster()
    {
        SoundManager.Instance.PlaySfxSound("gui_button_sound_v4");

        // The purchase runs only while this popup is the current state, so a click during a
        // transition does nothing beyond the first sound.
        if (StateManager.Instance.CurrentState == StateType.BuyBooster)
        {
            SoundManager.Instance.PlaySfxSound("action_button_sound_view_v2");

            if (PurchasesController.Instance.IsCanBuyItem((int)ShopManager.Instance.idCurrentBooster))
            {
                PurchasesController.Instance.BuyItem((int)ShopManager.Instance.idCurrentBooster, false);

                // The pending id is cleared so BankPopUp.UpdatePopUp will not buy the booster
                // again.
                ShopManager.Instance.idCurrentBooster = GeneralItemId.None;
                StateType _tmp = ShopManager.Instance.previosStates[ShopManager.Instance.previosStates.Count - 1];
                StateManager.Instance.ChangeState(_tmp);
                ShopManager.Instance.previosStates.Remove(_tmp);
            }
            else
            {
                // BuyBooster is pushed so the Bank can return here, and the id stays set so the
                // Bank can finish the purchase later.
                ShopManager.Instance.previosStates.Add(StateManager.Instance.CurrentState);
                StateManager.Instance.ChangeState(StateType.Bank);
            }
        }
    }
}
