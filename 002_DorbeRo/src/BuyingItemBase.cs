/*
 * Base class for booster buttons. ItemsCount reads the player's booster count fresh on every
 * access. SetCountTextSettings shows that count, or a "+" when it is zero. LockingItems switches
 * the lock, unlock and counter objects depending on whether the booster id is among the opened
 * elements. BuyBooster plays a choice animation, stores the booster id and the current state in
 * ShopManager, and then switches to the BuyBooster state.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using TelreVex.MagicBakery;

public abstract class BuyingItemBase : MonoBehaviour
{
    private const string PLUS = "+";

    [SerializeField] protected GeneralItemId _boosterId;
    [SerializeField] protected TextMeshProUGUI _countText;
    [SerializeField] protected GameObject _unlockState;
    [SerializeField] protected GameObject _lockState;
    [SerializeField] protected GameObject _counterObject;

    /// <summary>
    /// Not cached, so each read queries PlayerProgressManager again.
    /// </summary>
    protected int ItemsCount
    {
        get { return PlayerProgressManager.Instance.GetBoosterCount(_boosterId); }
    }

    protected Animator _animator;

    /// <summary>
    /// Subclasses that override this must call base.Start so that _animator gets set.
    /// </summary>
    protected virtual void Start()
    {
        // An animator that is already assigned is kept. Otherwise one is looked up on the same
        // GameObject, and it stays null if there is none.
        _animator = _animator ? _animator : gameObject.GetComponent<Animator>();
    }

    public void BuyBooster()
    {
        if (_animator != null)
        {
            _animator.enabled = true;
            _animator.Play("Choise");
        }
        OpenBuyPopUp();
    }

    private void OpenBuyPopUp()
    {
        // The id and the current state are recorded before ChangeState, so the purchase screen
        // knows which booster it is for and which state came before it.
        ShopManager.Instance.idCurrentBooster = _boosterId;
        ShopManager.Instance.previosStates.Add(StateManager.Instance.CurrentState);
        StateManager.Instance.ChangeState(StateType.BuyBooster);
    }

    protected void SetCountTextSettings()
    {
        if (_countText == null)
        {
            return;
        }
        
        _countText.enabled = true;
        
        // A positive count is shown with auto-sizing. Zero or less shows "+" at a fixed size 80,
        // with the text moved up.
        if (ItemsCount > 0)
        {
            _countText.text = ItemsCount.ToString();
            _countText.enableAutoSizing = true;
            _countText.rectTransform.localPosition = new Vector3(0.86f, 3.6f, 0f);
        }
        else
        {
            _countText.text = PLUS;
            _countText.enableAutoSizing = false;
            _countText.fontSize = 80;
            _countText.rectTransform.localPosition = new Vector3(0.86f, 12.1f, 0f);
        }
    }

    /// <summary>
    /// Returns true when the booster id is not opened. _lockState and _counterObject may be null,
    /// but _unlockState must be assigned.
    /// </summary>
    protected bool LockingItems()
    {
        var locked = false;
        if (!PlayerProgressManager.Instance.progress.openElements.Contains(_boosterId))
        {
            if (_lockState != null)
            {
                _lockState.SetActive(true);
            }
            if (_counterObject != null)
            {
                _counterObject.SetActive(false);
            }
            _unlockState.SetActive(false);
            locked = true;
        }
        else
        {
            if (_lockState != null)
            {
                _lockState.SetActive(false);
            }
            if (_counterObject != null)
            {
                _counterObject.SetActive(true);
            }
            _unlockState.SetActive(true);
        }

        return locked;
    }
}
