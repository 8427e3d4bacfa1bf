/*
 * Drives one booster button in the match UI: the button locks or unlocks by player level and shows
 * either a count or a tutorial marker. A click either buys the booster or puts the button into a
 * choose-a-cell mode that listens to FieldController.OnAbilityTargetSelected. A valid cell starts
 * the use and charges the booster through MatchManager. It then spawns a pooled effect whose end
 * callback lowers the count, clears the shared MatchManager flags and calls Ended. The order is
 * click, cell choice, StartUse, effect, OnAbilityUseAnimationEnd, Ended. Several buttons share
 * isWaitChooseCellElement and isUsingAbility on MatchManager, so only one selection or use runs at
 * a time.
 */
using TelreVex.MagicBakery;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DorbeRo.Match2.EnumsGame;

public class Ability : BuyingItemBase, IPointerClickHandler
{
    /// <summary>
    /// Images that catch raycasts while this button waits for a target after the tutorial ends;
    /// Ended turns raycastTarget off again.
    /// </summary>
    [SerializeField] private Image[] _blocking;
	/// <summary>
	/// Optional marker shown in place of the count when this booster is the tutorial's free
	/// ability.
	/// </summary>
	[SerializeField] private GameObject _unlim;
	[SerializeField] private GameObject _chooseState;

	/// <summary>
	/// Raised by StartUse before the shared busy flags are set.
	/// </summary>
	public delegate void StartStep();
    public static event StartStep OnStartStep;

    /// <summary>
    /// Raised each time a button enters choose-a-cell mode.
    /// </summary>
    public delegate void NextStep();
    public static event NextStep OnNextStep;

    /// <summary>
    /// Raised after the effect finishes and the flags are cleared, just before Ended.
    /// </summary>
    public delegate void EndUseAbility();
    public static event EndUseAbility OnEndUseAbility;

    /// <summary>
    /// Minimum currentLevel for each booster; for example, level 5 keeps the Eraser locked and
    /// level 6 unlocks it.
    /// </summary>
    public const int ERASER_OPEN = 6;
    public const int COLOR_MAGNET_OPEN = 22;
    public const int ROLLING_PIN_OPEN = 32;
    public const int BOX_OF_SODA_OPEN = 17;
    
    /// <summary>
    /// Ended stops this coroutine if it is set and then clears it.
    /// </summary>
    private IEnumerator _waitChooseElement;

    /// <summary>
    /// True from entering choose mode on this button until Ended; it tells which button owns the
    /// shared isWaitChooseCellElement flag.
    /// </summary>
    private bool _thisChoose;
    /// <summary>
    /// Checked first in OnPointerClick, so a locked button ignores clicks without playing a sound.
    /// </summary>
    private bool _isLocked;
    
    /// <summary>
    /// The lock flag is reset before CheckLockState, so an id outside the four checked ones ends up
    /// unlocked in the flag but keeps its visuals.
    /// </summary>
    private void OnEnable()
    {
        ShowItem();
        _isLocked = false;

        CheckLockState();
    }

    private void CheckLockState()
    {
        if (_boosterId == GeneralItemId.Eraser)
        {
            if(PlayerProgressManager.Instance.progress.currentLevel >= ERASER_OPEN)
            {
                SetUnlocked();
            }
            else
            {
                SetLocked();
            }
        }

        if (_boosterId == GeneralItemId.ColorMagnet)
        {
            if (PlayerProgressManager.Instance.progress.currentLevel >= COLOR_MAGNET_OPEN)
            {
                SetUnlocked();
            }
            else
            {
                SetLocked();
            }
        }

        if (_boosterId == GeneralItemId.RollingPin)
        {
            if (PlayerProgressManager.Instance.progress.currentLevel >= ROLLING_PIN_OPEN)
            {
                SetUnlocked();
            }
            else
            {
                SetLocked();
            }
        }

        if (_boosterId == GeneralItemId.BoxOfSoda)
        {
            if (PlayerProgressManager.Instance.progress.currentLevel >= BOX_OF_SODA_OPEN)
            {
                SetUnlocked();
            }
            else
            {
                SetLocked();
            }
        }
    }

    /// <summary>
    /// _lockState and _counterObject may be unassigned, but _unlockState must be set.
    /// </summary>
    private void SetLocked()
    {
        if(_lockState != null)
        {
            _lockState.SetActive(true);
        }

        if (_counterObject != null)
        {
            _counterObject.SetActive(false);
        }

        _unlockState.SetActive(false);

        _isLocked = true;
    }

    private void SetUnlocked()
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

        _isLocked = false;
    }

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, the inner test reads "this booster's name is in
    /// Tutorial[0].enableObjects". When that holds, the booster is removed from openElements and
    /// the progress is saved. ShowItem then runs again.
    /// </summary>
    protected override void Start()
    {       
        base.Start();

        
        if (MatchManager.Instance.Tutorial != null && MatchManager.Instance.Tutorial.Count > 0 && (MatchManager.Instance.idTutorialOpenAbility == GeneralItemId.None))
        {
            if (_boosterId == GeneralItemId.Eraser && MatchManager.Instance.Tutorial[0].enableObjects.Contains(GeneralItemId.Eraser.ToString())
                || (_boosterId == GeneralItemId.ColorMagnet && MatchManager.Instance.Tutorial[0].enableObjects.Contains(GeneralItemId.ColorMagnet.ToString())
                || (_boosterId == GeneralItemId.RollingPin && MatchManager.Instance.Tutorial[0].enableObjects.Contains(GeneralItemId.RollingPin.ToString())) ||
                _boosterId == GeneralItemId.BoxOfSoda && MatchManager.Instance.Tutorial[0].enableObjects.Contains(GeneralItemId.BoxOfSoda.ToString())))
            {
                PlayerProgressManager.Instance.progress.openElements.Remove(_boosterId);
                PlayerProgressManager.Instance.SaveProgress();
            }
        }

        ShowItem();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (_isLocked)
        {
            return;
        }

        SoundManager.Instance.PlaySfxSound("gui_button_sound_v4");

        MatchManager gameController = MatchManager.Instance;

        // The click is ignored while the game is locked, while any ability is running, or while a
        // cell is being clicked. It is also ignored during a tutorial that grants no ability.
        if (gameController.IsLockedGame() || gameController.isUsingAbility || gameController.fieldController.isClickedGameElement)
        {
            return;
        } else if (gameController.idTutorialOpenAbility == GeneralItemId.None && !gameController.isEndedTutorial)
        {
            return;
        }
        
        // An empty stock opens the purchase instead, unless this booster is the tutorial's free
        // ability.
        if (ItemsCount <= 0 && gameController.idTutorialOpenAbility != _boosterId)
        {
            BuyBooster();
            return;
        }

        // The fade opens only when none is showing, with this object marked to stay above it.
        if (!FadeManager.Instance.IsFade && gameController.isEndedTutorial)
        {
            FadeIgnoreMark mark = gameObject.AddComponent<FadeIgnoreMark>();
            FadeManager.Instance.ShowFade(mark);
        }

        // A second tap on the same button cancels the choice, but only outside an unfinished
        // tutorial for this level.
        if (gameController.isWaitChooseCellElement && _thisChoose)
        {
            if (gameController.Tutorial == null || gameController.Tutorial.Count == 0 || PlayerProgressManager.Instance.IsTutorialCompleted(gameController.currentEpisodeName, gameController.getLevel))
            {
                Ended();
            }
        }
        else if (!gameController.isWaitChooseCellElement)
        {
            if (OnNextStep != null)
            {
                OnNextStep();
            }

            if (gameController.isEndedTutorial)
            {
                foreach (Image block in _blocking)
                {
                    block.raycastTarget = true;
                }
            }

            _thisChoose = true;
            gameController.isWaitChooseCellElement = true;
            _animator.enabled = true;
            _animator.SetTrigger("Tap");

            _chooseState.SetActive(true);

            // Entering only when no one is waiting keeps one subscription, and Ended removes it.
            FieldController.OnAbilityTargetSelected += OnCellClicked;
        }
    }

    /// <summary>
    /// Every target must be a non-empty cell that is not a clear base cell and whose base type
    /// lacks "booster". ColorMagnet also needs a colour, and RollingPin rejects "multiCells" and
    /// the "Pearl" sub type. BoxOfSoda needs the type to be exactly "cell" and a top element that
    /// is not clickable. Any other cell only plays its tap animation and choose mode stays on.
    /// </summary>
    private void OnCellClicked(CellController cell)
    {
        if (!cell.isEmptyCell && !cell.isClearBaseCell && !cell.baseElement.typeElement.type.Contains(TypeItem.booster.ToString()) && _boosterId == GeneralItemId.Eraser)
        {
            StartUse();
            ActivateEraser(cell);
        }
        else if (!cell.isEmptyCell && !cell.isClearBaseCell && !cell.baseElement.itemSettings.color.Equals(string.Empty) && !cell.baseElement.typeElement.type.Contains(TypeItem.booster.ToString()) && _boosterId == GeneralItemId.ColorMagnet)
        {
            StartUse();
            ActivateColorMagnet(cell);
        }
        else if (!cell.isEmptyCell && !cell.isClearBaseCell && !cell.baseElement.typeElement.type.Contains(TypeItem.booster.ToString()) && !cell.baseElement.typeElement.type.Contains("multiCells") && !cell.baseElement.typeElement.sub.Equals("Pearl") && _boosterId == GeneralItemId.RollingPin)
        {
            StartUse();
            ActivateRollingPin(cell);
        }
        else if (!cell.isEmptyCell && !cell.isClearBaseCell && cell.baseElement.typeElement.type == "cell" && !cell.baseElement.typeElement.type.Contains(TypeItem.booster.ToString()) && _boosterId == GeneralItemId.BoxOfSoda)
        {
            if(cell.topElement != null && cell.topElement.isTopClikableElement)
            {
                return;
            }
            StartUse();
            ActivateBoxOfSoda(cell);
        }
        else
        {
            cell.TapAnimation();
        }
    }

    /// <summary>
    /// Charges one booster through PurchaseBoosters unless this is the tutorial ability.
    /// </summary>
    private void StartUse()
    {
        if (OnStartStep != null)
        {
            OnStartStep();
        }

        MatchManager.Instance.IsBoosterActive = true;
        MatchManager.Instance.isUsingAbility = true;

        if (MatchManager.Instance.idTutorialOpenAbility != _boosterId)
        {
            MatchManager.Instance.PurchaseBoosters(_boosterId, 1, true, false);
        }
    }

    /// <summary>
    /// The effect gets the cell and the end callback first; then the top element's itemSettings is
    /// nulled, or the base element's if there is no top.
    /// </summary>
    private void ActivateEraser(CellController remove)
    {
        EraserAbility eraser = GamePools.Instance.eraserPool.FastSpawn(Vector3.zero, Quaternion.identity, MatchManager.Instance.gameUI).GetComponent<EraserAbility>();
        eraser.PlayDestroyAnimation(remove.transform.position, remove, OnAbilityUseAnimationEnd);

        eraser.PlayNextSound();


        if (remove.topElement != null)
        {
            remove.topElement.itemSettings = null;
        }
        else
        {
            remove.baseElement.itemSettings = null;
        }
    }

    private void ActivateColorMagnet(CellController remove)
    {
        ColorMagnetAbility magnet = GamePools.Instance.magnetPool.FastSpawn(Vector3.zero, Quaternion.identity, MatchManager.Instance.gameUI).GetComponent<ColorMagnetAbility>();
        magnet.PlayDestroyAnimation(remove.transform.position, remove, OnAbilityUseAnimationEnd);
        magnet.PlayNextSound();
    }

    private void ActivateRollingPin(CellController remove)
    {
        RollingPinAbility pin = GamePools.Instance.rollingPinPool.FastSpawn(Vector3.zero, Quaternion.identity, MatchManager.Instance.gameUI).GetComponent<RollingPinAbility>();
        pin.PlayDestroyAnimation(remove.transform.position, remove, OnAbilityUseAnimationEnd);
    }

    private void ActivateBoxOfSoda(CellController remove)
    {
        BoxOfSodaAbility soda = GamePools.Instance.boxOfSodaPool.FastSpawn(Vector3.zero, Quaternion.identity, MatchManager.Instance.gameUI).GetComponent<BoxOfSodaAbility>();
        soda.PlayDestroyAnimation(remove.transform.position, remove, OnAbilityUseAnimationEnd);
    }

    /// <summary>
    /// The condition reduces to: the booster is one of the four and is not the tutorial ability.
    /// For example, using the tutorial Eraser leaves its count and BoostsOnLvl unchanged.
    /// </summary>
    private void OnAbilityUseAnimationEnd()
    {
        if ((MatchManager.Instance.idTutorialOpenAbility != GeneralItemId.Eraser && _boosterId == GeneralItemId.Eraser) ||
            (MatchManager.Instance.idTutorialOpenAbility != GeneralItemId.ColorMagnet && _boosterId == GeneralItemId.ColorMagnet) ||
            (MatchManager.Instance.idTutorialOpenAbility != GeneralItemId.RollingPin && _boosterId == GeneralItemId.RollingPin) || 
            (MatchManager.Instance.idTutorialOpenAbility != GeneralItemId.BoxOfSoda && _boosterId == GeneralItemId.BoxOfSoda))
        {
			PurchasesController.Instance.DecreaseItem((int)_boosterId);
			SetCountTextSettings();

            MatchManager.Instance.LevelAttemptInfoMediator.BoostsOnLvl++;
        }

        MatchManager.Instance.isUsingAbility = false;
        MatchManager.Instance.IsBoosterActive = false;

        if (OnEndUseAbility != null)
        {
            OnEndUseAbility();
        }

        Ended();
    }

    /// <summary>
    /// Cancels only an idle selection; during a use, OnAbilityUseAnimationEnd ends it. The fade is
    /// hidden either way.
    /// </summary>
    public void DisableAbility()
    {
        if (_thisChoose && !MatchManager.Instance.isUsingAbility)
        {
            Ended();
        }

        FadeManager.Instance.HideFade();
    }

    /// <summary>
    /// Removing a handler that is not subscribed does nothing in C#, so Ended can run more than
    /// once.
    /// </summary>
    private void Ended()
    {
        MatchManager.Instance.UseHelpBoosters(_boosterId, false);
        MatchManager.Instance.isWaitChooseCellElement = false;
        FieldController.OnAbilityTargetSelected -= OnCellClicked;
        _thisChoose = false;
        if (_waitChooseElement != null)
        {
            StopCoroutine(_waitChooseElement);
        }

        _waitChooseElement = null;
        _animator.Play("Idle");
        
        _chooseState.SetActive(false);

        foreach (Image block in _blocking)
        {
            block.raycastTarget = false;
        }
    }

    //Прячем счетчик элемента до конца первого уровня
    private void ShowItem()
    {
        // The first button whose booster the first tutorial step enables claims
        // idTutorialOpenAbility and hides its count. Later buttons see the claim and skip this
        // branch. It applies only in Normal play mode before the level's tutorial is completed.
        if (MatchManager.Instance.Tutorial != null && MatchManager.Instance.Tutorial.Count > 0 && (MatchManager.Instance.idTutorialOpenAbility == GeneralItemId.None) 
            && MatchManager.Instance.playModeWidget.GetCurrentPlayMode == PlayModeType.Normal && 
            !PlayerProgressManager.Instance.IsTutorialCompleted(MatchManager.Instance.currentEpisodeName, MatchManager.Instance.getLevel))
        {
            if (_boosterId == GeneralItemId.Eraser && MatchManager.Instance.Tutorial[0].enableObjects.Contains(GeneralItemId.Eraser.ToString())
                || (_boosterId == GeneralItemId.ColorMagnet && MatchManager.Instance.Tutorial[0].enableObjects.Contains(GeneralItemId.ColorMagnet.ToString())
                || (_boosterId == GeneralItemId.RollingPin && MatchManager.Instance.Tutorial[0].enableObjects.Contains(GeneralItemId.RollingPin.ToString())
                || _boosterId == GeneralItemId.BoxOfSoda && MatchManager.Instance.Tutorial[0].enableObjects.Contains(GeneralItemId.BoxOfSoda.ToString()))))
            {
                _countText.gameObject.SetActive(false);

                MatchManager.Instance.idTutorialOpenAbility = _boosterId;
                MatchManager.Instance.enableAbilityWaitCompleteLevel = _boosterId.ToString();
                if (_unlim != null)
                {
                    _unlim.SetActive(true);
                }
                return;
            }
        }

        // The claimed tutorial button falls through both branches on later calls, so its count
        // stays hidden.
        if (MatchManager.Instance.idTutorialOpenAbility != _boosterId)
        {
            if (_unlim != null)
            {
                _unlim.SetActive(false);
            }
            _countText.gameObject.SetActive(true);

            SetCountTextSettings();
        }
    }
}
