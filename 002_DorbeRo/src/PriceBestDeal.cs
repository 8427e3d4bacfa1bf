/*
 * Deal offer button. SetData fills the price, an optional description, the coins and the
 * unlimited-lives badge. It then shows the one booster layout whose count equals the number of
 * boosters in the deal and puts preview sprites into that layout's images in order.
 * BuyCurrentPrice only adds the coins, refreshes the coin panel and hides the spinner.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Match2;

public class PriceBestDeal : BankButtonBehaviour
{
    [SerializeField] private GameObject _tittleGO;
    [SerializeField] private TextMeshProUGUI _titleText;
    [SerializeField] public TextMeshProUGUI _boostersCount;
    [SerializeField] public TextMeshProUGUI _liveTimeText;
    [SerializeField] private List<LocationBoosters> _locationsBooster;
    [SerializeField] public GameObject _topUnlimLives;
    private BestDealItem _deal;

    public override void SetData(object data)
    {
        _deal = (BestDealItem)data;
        SetId(_deal.id);
        base.SetData(data);
        price.text = _deal.realPrice + " $";

        // Every layout is hidden first, so only the matching one ends up visible.
        for (int i = 0; i < _locationsBooster.Count; i++)
        {
            _locationsBooster[i].location.SetActive(false);
        }

        if (string.IsNullOrEmpty(_deal.descriptionText))
        {
            _tittleGO.SetActive(false);
        }
        else
        {
            _tittleGO.SetActive(true);
            _titleText.text = _deal.descriptionText;
        }
        coins.text = _deal.coins.ToString();

        if (_deal.unlimLiveTime > 0)
        {
            _topUnlimLives.SetActive(true);
            _liveTimeText.text = (_deal.unlimLiveTime / 60) + "h";
        }
        else
        {
            _topUnlimLives.SetActive(false);
        }


        // On a list of structs, Find returns a default value when nothing matches, so a null
        // location means no match.
        LocationBoosters location = _locationsBooster.Find(x => x.count == _deal.boosters.Count);
        if (location.location == null)
        {
            CustomDebugLogger.DebugLogger.E("Can't find location");
            return;
        }
        location.location.SetActive(true);
        // Only active Images are returned, including one on the layout object itself. Sprites are
        // assigned by index, so there must be at least as many as boosters.
        Image[] tmps = location.location.GetComponentsInChildren<Image>();

        for (int i = 0; i < _deal.boosters.Count; i++)
        {
            tmps[i].sprite = SetBoosterItem(_deal.boosters[i]);
        }
    }

    private Sprite SetBoosterItem(RewardItem item)
    {
        // Rewritten for each booster except lives, so the last one wins. With bomb x2 then line x3
        // the text ends as "x3".
        if (item.id != GeneralItemId.infinityLives) _boostersCount.text = "x" + item.quantity;
        // A shopPreviews entry with this id is required.
        return GameManager.Instance.shopPreviews.shopPreviews.Find(x => x.id == item.id).previewImage;
    }

    public override void BuyCurrentPrice(float price)
    {
        PurchasesController.Instance.AddCoins(_deal.coins);
        BankPopUp.Instance.UpdateCoinsPanel();
        LoaderScene.Instance.HideSpinLoader();
    }
    
    /// <summary>
    /// Serializable, so that layout and count pairs can be set in the inspector.
    /// </summary>
    [System.Serializable]
    private struct LocationBoosters
    {
        public GameObject location;
        public int count;
    }
}
