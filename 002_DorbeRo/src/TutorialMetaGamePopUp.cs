/*
 * Drives the meta-game tutorial overlay, one step at a time. EnablePopUp resets every layout, then
 * picks one layout from the step's type string: tap, continue, arrow, cloud, hint, skip hint, clan
 * page info or clan continue. The chosen layout places hand pointers, a back panel and text
 * relative to active scene objects tagged MetaTutorial, and dims parts of the scene with pooled
 * fade images. Text can be typed out by the ShowText coroutine through shared fields, and a click
 * on the popup completes it at once. The step's outcome leaves through static events, and
 * DisablePopUp hides everything and fades the dimming out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DorbeRo.Match2;
using TMPro;

using DorbeRo.Match2.GameJson;
using DorbeRo.Match2.TutorialJson;
using ExtensionMethods;

/// <summary>
/// Implementing IPointerClickHandler lets a click that reaches this popup's raycast targets cut the
/// letter typing short in OnPointerClick.
/// </summary>
public class TutorialMetaGamePopUp : MonoBehaviour, IPointerClickHandler
{
    public const float MOVE_TWEEN_SPEED = 0.5f;
    
    /// <summary>
    /// ShowText waits this long after each character, so a 10-letter word takes about 0.2 s to
    /// appear. In the "@" branch an "@" also costs one delay even though it is not shown.
    /// </summary>
    private const float DELAY_PER_LETER = .02f;
    [SerializeField]
    private CanvasGroup _canvasGroup;
    [SerializeField]
    TextMeshProUGUI continueButtonLabel;
    public delegate void ContinueTutorialButton();

    /// <summary>
    /// Raised by Continue and by OnHintDisable. Because it is static, listeners subscribe without
    /// holding this instance.
    /// </summary>
    public static event ContinueTutorialButton OnClickContinueButton;
    public delegate void SkipTutorialButton();

    /// <summary>
    /// Raised by Skip and by WaitCoroutine.
    /// </summary>
    public static event SkipTutorialButton OnSkipTutorialButton;

    [SerializeField]
    private PopUp _tap;

    [SerializeField]
    private PopUp _continue;

    [SerializeField]
    private PopUp _arrow;

    [SerializeField]
    private PopUp _cloud;

    [SerializeField]
    private PopUp _clanPageInfo;

    [SerializeField]
    private PopUp _clanContinue;

    //Special UI canvas
    [SerializeField]
    private Canvas _uiCanvas;

    //Hint trigger
    [SerializeField]
    private HintTrigger _hintTrigger;

    //Cloud trigger
    [SerializeField]
    private CloudTrigger _cloudTrigger;

    /// <summary>
    /// Starts true and changes only when a hint is actually spawned. False means the last spawned
    /// hint was a plain Hint, which DisablePopUp then aborts.
    /// </summary>
    private bool _hintSkipping = true;

    /// <summary>
    /// Non-null only while ShowText is running. OnPointerClick uses it to tell whether typing is in
    /// progress.
    /// </summary>
    private Coroutine _lastCoroutine;

    /// <summary>
    /// Raised at the very end of EnableArrow, after the hands are placed and interaction is
    /// unlocked.
    /// </summary>
    public static event Action ArrowToolTipEnded;

    /// <summary>
    /// This field and _currentTextMeshProUgui are set just before BeginDispayText. ShowText and
    /// OnPointerClick read both, so they must be set before the typing coroutine starts.
    /// </summary>
    private TutorialMeta _currentTutorial;

    private TextMeshProUGUI _currentTextMeshProUgui;

    private Hint _currentHint;

    /// <summary>
    /// True only between the DisableInteraction and EnableInteraction calls in EnableArrow, so
    /// EnablePopUp knows whether it still owes an unlock.
    /// </summary>
    private bool _arrowLockedInteraction;

    /// <summary>
    /// Pairs an instantiated fade object with its Image, so the tweens do not look the component up
    /// again.
    /// </summary>
    public class TutorialMetaGameFade
    {
        public GameObject currentFade;

        public Image fadeImage;
    }

    /// <summary>
    /// A pool indexed by a fade's position in the step's fades list. It only grows. Entries are
    /// reactivated and reparented for each step rather than recreated.
    /// </summary>
    List<TutorialMetaGameFade> _currentFades = new List<TutorialMetaGameFade>();
    
    /// <summary>
    /// Paired with the removal in OnDisable, so the locale handler is registered only while the
    /// popup is enabled.
    /// </summary>
    private void OnEnable()
    {
        LocaleManager.Instance.OnLocaleChangedEvent += UpdateLocales;
    }

    private void OnDisable()
    {
        // Also drops any OnLoadingScene subscription made by EnableSkipHint, so a disabled popup
        // does not react to a scene load.
        LoaderScene.OnLoadingScene -= OnLoadingScene;
        LocaleManager.Instance.OnLocaleChangedEvent -= UpdateLocales;
    }

    public void EnablePopUp(TutorialMeta tutorial)
    {
        // Any arrow coroutine or letter-typing coroutine from the previous step is stopped before
        // the overlays are reset. Otherwise a pending coroutine could re-show the old step after
        // the new one is set up. _lastCoroutine is not cleared here, so a later tap can still
        // overwrite the new text with the old tutorial's message until a new typing run starts.
        // An arrow coroutine stopped in its delays leaves its lock on input, so it is lifted here.
        StopAllCoroutines();
        if (_arrowLockedInteraction)
        {
            _arrowLockedInteraction = false;
            InteractionLocker.EnableInteraction();
        }
        // Each disable call hides its layout's hands and zeroes the canvas alpha.
        EnableSkipHint(false);
        EnableTap(false);
        EnableContinue(false);
        // StartCoroutine runs the iterator up to its first yield. With enable false there is no
        // yield, so this reset finishes before the next line.
        StartCoroutine(EnableArrow(false));
        EnableCloud(false);
        EnableClanBackContinue(false);

        // Restores alpha, interactable and raycasts after the disables zeroed them. Layouts that
        // set only alpha, such as Tap and Arrow, therefore still receive clicks.
        EnableSkip(true);


        // The checks use Contains, so their order matters. "ArrowClan" must be tested before
        // "Arrow", and "ClanBackContinue" before "Continue". A type such as "TapContinue" lands in
        // the Tap branch. A type that matches nothing leaves just the skip state set above.
        if (tutorial.type.Contains("ArrowClan"))
        {
            // No separate EnableFade call is needed here because EnableClanPageInfo applies the
            // fades itself.
            EnableClanPageInfo(true, tutorial);
        }
        else if (tutorial.type.Contains("ClanBackContinue"))
        {
            EnableClanBackContinue(true, tutorial);
            EnableFade(tutorial);
        }
        else if (tutorial.type.Contains("Arrow"))
        {
            // The arrow layout runs as a coroutine with a 0.5 s delay, and it applies the fades
            // itself.
            StartCoroutine(EnableArrow(true, tutorial, 0.5f));
        }
        else if (tutorial.type.Contains("Tap"))
        {
            EnableTap(true, tutorial);
            EnableFade(tutorial);
        }
        else if (tutorial.type.Equals("Hint"))
        {
            EnableHint(true, tutorial);
            EnableFade(tutorial);
        }
        else if (tutorial.type.Equals("SkipHint"))
        {
            EnableSkipHint(true, tutorial);
            EnableFade(tutorial);
        }
        else if (tutorial.type.Contains("Cloud"))
        {
            EnableCloud(true, tutorial);
            EnableFade(tutorial);
        }
        else if (tutorial.type.Contains("Continue"))
        {
            EnableContinue(true, tutorial);
            EnableFade(tutorial);
        }
    }

    public void DisablePopUp()
    {
        _canvasGroup.alpha = 0f;
        _canvasGroup.interactable = false;
        _canvasGroup.blocksRaycasts = false;

        // Only the tap layout's animators are switched off here. The other layouts' animators keep
        // their enabled state.
        for (int i = 0; i < _tap.animators.Count; i++)
        {
            _tap.animators[i].enabled = false;
        }

        foreach (var hand in _tap.hands)
        {
            hand.gameObject.SetActive(false);
        }

        foreach (var hand in _continue.hands)
        {
            hand.gameObject.SetActive(false);
        }

        foreach (var hand in _arrow.hands)
        {
            hand.gameObject.SetActive(false);
        }

        foreach (var hand in _cloud.hands)
        {
            hand.gameObject.SetActive(false);
        }

        foreach (var hand in _clanPageInfo.hands)
        {
            hand.gameObject.SetActive(false);
        }

        // A plain Hint is hidden immediately. Skip hints are left to close on their own.
        if (!_hintSkipping)
        {
            _currentHint.AbortWaitingAndHideImmediately();
        }

        _tap.back.gameObject.SetActive(false);
        _continue.back.gameObject.SetActive(false);
        _arrow.back.gameObject.SetActive(false);
        _cloud.back.gameObject.SetActive(false);
        _clanPageInfo.back.gameObject.SetActive(false);
        _clanContinue.back.gameObject.SetActive(false);

        // Each active fade tweens its alpha to 0 over 0.8 s, keeping its colour, then calls
        // DisableFade. If EnableFade runs within those 0.8 s, its DOKill stops the tween before
        // the callback fires.
        if (_currentFades.Count > 0)
        {
            for (int i = 0; i < _currentFades.Count; i++)
            {
                if (_currentFades[i].currentFade.activeSelf)
                {
                    _currentFades[i].fadeImage.DOColor(
                        new Color(_currentFades[i].fadeImage.color.r, _currentFades[i].fadeImage.color.g, _currentFades[i].fadeImage.color.b, 0f),
                        0.8f).OnComplete(DisableFade);
                }
            }
        }
    }

    /// <summary>
    /// Deactivates every pooled fade, including those that were not tweening. So the first finished
    /// fade-out hides the whole pool.
    /// </summary>
    void DisableFade()
    {
        for (int i = 0; i < _currentFades.Count; i++)
        {
            _currentFades[i].currentFade.SetActive(false);
        }
    }

    void EnableTap(bool enable, TutorialMeta tutorial = null)
    {
        // Only alpha is set here. Interactable and raycast blocking stay as EnableSkip left them.
        _canvasGroup.alpha = enable ? 1 : 0;

        // Hands from an earlier step are hidden first, so only the ones placed below are visible.
        _tap.hands.ToList().ForEach(s => { s.gameObject.SetActive(false); });

        if (enable && tutorial != null)
        {
            // With no tap elements the method returns before enabling the animators or showing the
            // back and text, so only the fades from EnablePopUp are shown.
            if (tutorial.tapElements == null || tutorial.tapElements.Length == 0)
            {
                return;
            }
            for (int i = 0; i < _tap.animators.Count; i++)
            {
                _tap.animators[i].enabled = true;
            }

            // The first entry picks the mode for the whole step. A non-empty name means
            // world-target mode for every entry. An empty string falls through to pin mode or
            // plain anchored mode.
            string tapElementName = tutorial.tapElements[0];

            // FindGameObjectsWithTag returns only active objects, so a target must be active when
            // the step starts.
            var tutorialObjects = GameObject.FindGameObjectsWithTag("MetaTutorial");

            if (tapElementName != string.Empty)
            {
                for (int i = 0; i < tutorial.tapElements.Length; i++)
                {
                    // The hand goes to the target's world position plus the step's offset,
                    // converted to a screen point with the main camera. For example, a target at
                    // (2, 1) with offset (0.5, 0) gives world point (2.5, 1) before conversion.
                    var first = tutorialObjects.First(x => x.name == tutorial.tapElements[i]);
                    if (first != null)
                    {
                        _tap.hands[i].gameObject.SetActive(true);

                        Vector2 tmpPos = new Vector2(first.transform.position.x + tutorial.hands[i].posX,
                            first.transform.position.y + tutorial.hands[i].posY);

                        tmpPos = Camera.main.WorldToScreenPoint(tmpPos);
                        _tap.hands[i].position = tmpPos;
                        _tap.hands[i].eulerAngles = new Vector3(0, 0, tutorial.hands[i].RZ);
                        // Stopping any running scale tween lets the pop-in from zero to handScale
                        // over 0.5 s start cleanly.
                        _tap.hands[i].transform.DOKill();
                        _tap.hands[i].localScale = Vector3.zero;
                        _tap.hands[i].transform.DOScale(tutorial.handScale, 0.5f);
                    }
                }
            }
            else if (tutorial.pinTargets.Count > 0)
            {
                for (int i = 0; i < tutorial.pinTargets.Count; i++)
                {
                    // In pin mode the hand becomes a child of the target. Its local position is
                    // zeroed and then the anchored offset is applied, so it follows the target.
                    // Its scale is set at once, with no tween.
                    var pinedTarget = tutorialObjects.FirstOrDefault(o => o.name == tutorial.pinTargets[i]);
                    if (pinedTarget != null)
                    {
                        _tap.hands[i].gameObject.SetActive(true);

                        _tap.hands[i].transform.SetParent(pinedTarget.transform);

                        _tap.hands[i].transform.localPosition = new Vector2(0f, 0f);

                        _tap.hands[i].anchoredPosition = new Vector2(tutorial.hands[i].posX, tutorial.hands[i].posY);

                        _tap.hands[i].eulerAngles = new Vector3(0, 0, tutorial.hands[i].RZ);
                        _tap.hands[i].localScale = tutorial.handScale;
                    }
                }
            }
            else
            {
                // The fallback places one hand per hands entry at an anchored position in the
                // hand's current parent.
                for (int i = 0; i < tutorial.hands.Count; i++)
                {
                    _tap.hands[i].gameObject.SetActive(true);

                    _tap.hands[i].anchoredPosition = new Vector2(tutorial.hands[i].posX, tutorial.hands[i].posY);

                    _tap.hands[i].eulerAngles = new Vector3(0, 0, tutorial.hands[i].RZ);

                    _tap.hands[i].transform.DOKill();
                    _tap.hands[i].localScale = Vector3.zero;
                    _tap.hands[i].transform.DOScale(tutorial.handScale, 0.5f);
                }
            }

            // The skip button shows only when the step defines skip data, and its Button component
            // is re-enabled each time.
            _tap.skip.gameObject.SetActive(tutorial.skip == null ? false : true);
            _tap.skip.transform.GetComponentInChildren<Button>().enabled = true;

            // The animator trigger named by the step is fired on all tap animators, unless the
            // name is the empty string.
            if (tutorial.handTrigger != string.Empty)
            {
                foreach (var animator in _tap.animators)
                {
                    animator.SetTrigger(tutorial.handTrigger);
                }
            }

            _tap.back.gameObject.SetActive(true);

            // When finishPos is set, the back slides from startPos to finishPos over 0.25 s and
            // keeps its z. The size always comes from back.
            if (tutorial.finishPos != null)
            {
                _tap.back.anchoredPosition = new Vector3(tutorial.startPos.posX, tutorial.startPos.posY, _tap.back.anchoredPosition3D.z);
                _tap.back.DOAnchorPos3D(new Vector3(tutorial.finishPos.posX, tutorial.finishPos.posY, _tap.back.anchoredPosition3D.z), 0.25f);
                _tap.back.sizeDelta = new Vector2(tutorial.back.width, tutorial.back.height);
            }
            else
            {
                _tap.back.anchoredPosition = new Vector2(tutorial.back.posX, tutorial.back.posY);
                _tap.back.sizeDelta = new Vector2(tutorial.back.width, tutorial.back.height);
            }

            // Per-letter steps clear the text and start ShowText through the shared fields. Other
            // steps show the full localized text at once.
            if (tutorial.GetLocalizedText() != null && tutorial.isPerLetters)
            {
                _tap.text.text = string.Empty;
                _currentTutorial = tutorial;
                _currentTextMeshProUgui = _tap.text;
                BeginDispayText();
            }
                
            else
            {
                _tap.text.text = tutorial.GetLocalizedText();
            }
                

            // SetParent keeps world placement by default, so local scale is reset to 1 and the
            // position is reapplied in the new parent's space. The named object must be active and
            // tagged, or First throws.
            if (!string.IsNullOrEmpty(tutorial.parentForBack))
            {
                GameObject targetForParent = tutorialObjects.First(x => x.name == tutorial.parentForBack);

                _tap.back.SetParent(targetForParent.transform);
                _tap.back.localScale = new Vector3(1f, 1f, 1f);
                _tap.back.anchoredPosition = new Vector2(tutorial.back.posX, tutorial.back.posY);
            }
        }
    }

    /// <summary>
    /// Unlike the other layouts, the cloud's text and timing are handed to CloudTrigger, which
    /// receives the cloud layout's text component.
    /// </summary>
    void EnableCloud(bool enable, TutorialMeta tutorial = null)
    {
        _canvasGroup.alpha = enable ? 1 : 0;
        _canvasGroup.blocksRaycasts = enable;

        if (enable && tutorial != null)
        {
            for (int i = 0; i < _cloud.animators.Count; i++)
            {
                _cloud.animators[i].enabled = true;
            }

            _cloud.back.gameObject.SetActive(true);

            _cloudTrigger.StartCloud(_cloud.text, tutorial);
        }
    }

    /// <summary>
    /// Makes the whole canvas visible and clickable. It does not touch any skip button object.
    /// </summary>
    void EnableSkip(bool enable)
    {
        _canvasGroup.alpha = enable ? 1 : 0;
        _canvasGroup.interactable = enable;
        _canvasGroup.blocksRaycasts = enable;
    }

    /// <summary>
    /// Places the continue layout's hands, back and text. Hands use pin mode or anchored mode when
    /// tapElements is null, and target mode otherwise. An empty but non-null tapElements array
    /// therefore places no hands.
    /// </summary>
    void EnableContinue(bool enable, TutorialMeta tutorial = null)
    {
        _canvasGroup.alpha = enable ? 1 : 0;
        _canvasGroup.interactable = enable;
        _canvasGroup.blocksRaycasts = enable;

        _continue.hands.ToList().ForEach(s => { s.gameObject.SetActive(false); });

        if (enable && tutorial != null)
        {
            for (int i = 0; i < _continue.animators.Count; i++)
            {
                _continue.animators[i].enabled = true;
            }

            var tutorialObjects = GameObject.FindGameObjectsWithTag("MetaTutorial");

            if (tutorial.tapElements == null)
            {
                if (tutorial.pinTargets.Count > 0)
                {
                    for (int i = 0; i < tutorial.pinTargets.Count; i++)
                    {
                        var pinedTarget = tutorialObjects.FirstOrDefault(o => o.name == tutorial.pinTargets[i]);
                        if (pinedTarget != null)
                        {
                            _continue.hands[i].gameObject.SetActive(true);

                            _continue.hands[i].transform.SetParent(pinedTarget.transform);

                            _continue.hands[i].transform.localPosition = new Vector2(0f, 0f);

                            _continue.hands[i].anchoredPosition = new Vector2(tutorial.hands[i].posX, tutorial.hands[i].posY);

                            _continue.hands[i].eulerAngles = new Vector3(0, 0, tutorial.hands[i].RZ);
                            _continue.hands[i].localScale = tutorial.handScale;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < tutorial.hands.Count; i++)
                    {
                        _continue.hands[i].gameObject.SetActive(true);

                        _continue.hands[i].anchoredPosition = new Vector2(tutorial.hands[i].posX, tutorial.hands[i].posY);

                        _continue.hands[i].eulerAngles = new Vector3(0, 0, tutorial.hands[i].RZ);

                        _continue.hands[i].localScale = tutorial.handScale;
                    }
                }
            }
            else
            {
                for (int i = 0; i < tutorial.tapElements.Length; i++)
                {
                    var first = tutorialObjects.First(x => x.name == tutorial.tapElements[i]);
                    if (first != null)
                    {
                        _continue.hands[i].gameObject.SetActive(true);

                        // The hand is moved under the back's parent and then given the target's
                        // world position as is, with no camera conversion or offset. Only the
                        // rotation comes from the hands entry.
                        _continue.hands[i].SetParent(_continue.back.transform.parent);

                        Vector2 tmpPos = new Vector2(first.transform.position.x, first.transform.position.y);
                        _continue.hands[i].position = tmpPos;
                        _continue.hands[i].eulerAngles = new Vector3(0, 0, tutorial.hands[i].RZ);
                    }
                }
            }

            // The back is shown and sized only when the step has back data. Otherwise its active
            // state is left unchanged.
            if (tutorial.back != null)
            {
                _continue.back.gameObject.SetActive(true);
                _continue.back.anchoredPosition = new Vector2(tutorial.back.posX, tutorial.back.posY);
                _continue.back.sizeDelta = new Vector2(tutorial.back.width, tutorial.back.height);
            }

            if (tutorial.GetLocalizedText() != null && tutorial.isPerLetters)
            {
                _continue.text.text = string.Empty;
                _currentTutorial = tutorial;
                _currentTextMeshProUgui = _continue.text;
                BeginDispayText();
            }
                
            else
            {
                _continue.text.text = tutorial.GetLocalizedText();
            }
                

            // Repositioning reads tutorial.back, so a step with parentForBack also needs back
            // data.
            if (!string.IsNullOrEmpty(tutorial.parentForBack))
            {
                GameObject targetForParent = tutorialObjects.First(x => x.name == tutorial.parentForBack);

                _continue.back.SetParent(targetForParent.transform);
                _continue.back.localScale = new Vector3(1f, 1f, 1f);
                _continue.back.anchoredPosition = new Vector2(tutorial.back.posX, tutorial.back.posY);
            }
        }
    }

    /// <summary>
    /// Follows the same flow as EnableContinue, applied to the clan continue layout.
    /// </summary>
    void EnableClanBackContinue(bool enable, TutorialMeta tutorial = null)
    {
        _canvasGroup.alpha = enable ? 1 : 0;
        _canvasGroup.interactable = enable;
        _canvasGroup.blocksRaycasts = enable;

        _clanContinue.hands.ToList().ForEach(s => { s.gameObject.SetActive(false); });

        if (enable && tutorial != null)
        {
            for (int i = 0; i < _clanContinue.animators.Count; i++)
            {
                _clanContinue.animators[i].enabled = true;
            }

            var tutorialObjects = GameObject.FindGameObjectsWithTag("MetaTutorial");

            if (tutorial.tapElements == null)
            {
                if (tutorial.pinTargets.Count > 0)
                {
                    for (int i = 0; i < tutorial.pinTargets.Count; i++)
                    {
                        var pinedTarget = tutorialObjects.FirstOrDefault(o => o.name == tutorial.pinTargets[i]);
                        if (pinedTarget != null)
                        {
                            _clanContinue.hands[i].gameObject.SetActive(true);

                            _clanContinue.hands[i].transform.SetParent(pinedTarget.transform);

                            _clanContinue.hands[i].transform.localPosition = new Vector2(0f, 0f);

                            _clanContinue.hands[i].anchoredPosition = new Vector2(tutorial.hands[i].posX, tutorial.hands[i].posY);

                            _clanContinue.hands[i].eulerAngles = new Vector3(0, 0, tutorial.hands[i].RZ);
                            _clanContinue.hands[i].localScale = tutorial.handScale;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < tutorial.hands.Count; i++)
                    {
                        _clanContinue.hands[i].gameObject.SetActive(true);

                        _clanContinue.hands[i].anchoredPosition = new Vector2(tutorial.hands[i].posX, tutorial.hands[i].posY);

                        _clanContinue.hands[i].eulerAngles = new Vector3(0, 0, tutorial.hands[i].RZ);

                        _clanContinue.hands[i].localScale = tutorial.handScale;
                    }
                }
            }
            else
            {
                for (int i = 0; i < tutorial.tapElements.Length; i++)
                {
                    var first = tutorialObjects.First(x => x.name == tutorial.tapElements[i]);
                    if (first != null)
                    {
                        _clanContinue.hands[i].gameObject.SetActive(true);

                        _clanContinue.hands[i].SetParent(_clanContinue.back.transform.parent);

                        Vector2 tmpPos = new Vector2(first.transform.position.x, first.transform.position.y);
                        _clanContinue.hands[i].position = tmpPos;
                        _clanContinue.hands[i].eulerAngles = new Vector3(0, 0, tutorial.hands[i].RZ);
                    }
                }
            }

            if (tutorial.back != null)
            {
                _clanContinue.back.gameObject.SetActive(true);
                _clanContinue.back.anchoredPosition = new Vector2(tutorial.back.posX, tutorial.back.posY);
                _clanContinue.back.sizeDelta = new Vector2(tutorial.back.width, tutorial.back.height);
            }

            if (tutorial.GetLocalizedText() != null && tutorial.isPerLetters)
            {
                _clanContinue.text.text = string.Empty;
                _currentTutorial = tutorial;
                _currentTextMeshProUgui = _clanContinue.text;
                BeginDispayText();
            }
            else
            {
                _clanContinue.text.text = tutorial.GetLocalizedText();
            }

            if (!string.IsNullOrEmpty(tutorial.parentForBack))
            {
                GameObject targetForParent = tutorialObjects.First(x => x.name == tutorial.parentForBack);

                _clanContinue.back.SetParent(targetForParent.transform);
                _clanContinue.back.localScale = new Vector3(1f, 1f, 1f);
                _clanContinue.back.anchoredPosition = new Vector2(tutorial.back.posX, tutorial.back.posY);
            }
        }
    }

    /// <summary>
    /// Applies the fades first, then makes the canvas fully interactive and places hands as in
    /// EnableContinue. It enables no animators and sets no text. The back is activated, but it is
    /// repositioned only when parentForBack is given.
    /// </summary>
    void EnableClanPageInfo(bool enable, TutorialMeta tutorial = null)
    {
        EnableFade(tutorial);

        _canvasGroup.alpha = enable ? 1 : 0;
        _canvasGroup.interactable = enable;
        _canvasGroup.blocksRaycasts = enable;

        _clanPageInfo.hands.ToList().ForEach(s => { s.gameObject.SetActive(false); });

        if (enable && tutorial != null)
        {
            var tutorialObjects = GameObject.FindGameObjectsWithTag("MetaTutorial");

            if (tutorial.tapElements == null)
            {
                if (tutorial.pinTargets.Count > 0)
                {
                    for (int i = 0; i < tutorial.pinTargets.Count; i++)
                    {
                        var pinedTarget = tutorialObjects.FirstOrDefault(o => o.name == tutorial.pinTargets[i]);
                        if (pinedTarget != null)
                        {
                            _clanPageInfo.hands[i].gameObject.SetActive(true);

                            _clanPageInfo.hands[i].transform.SetParent(pinedTarget.transform);

                            _clanPageInfo.hands[i].transform.localPosition = new Vector2(0f, 0f);

                            _clanPageInfo.hands[i].anchoredPosition = new Vector2(tutorial.hands[i].posX, tutorial.hands[i].posY);

                            _clanPageInfo.hands[i].eulerAngles = new Vector3(0, 0, tutorial.hands[i].RZ);
                            _clanPageInfo.hands[i].localScale = tutorial.handScale;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < tutorial.hands.Count; i++)
                    {
                        _clanPageInfo.hands[i].gameObject.SetActive(true);

                        _clanPageInfo.hands[i].anchoredPosition = new Vector2(tutorial.hands[i].posX, tutorial.hands[i].posY);

                        _clanPageInfo.hands[i].eulerAngles = new Vector3(0, 0, tutorial.hands[i].RZ);

                        _clanPageInfo.hands[i].localScale = tutorial.handScale;
                    }
                }
            }
            else
            {
                for (int i = 0; i < tutorial.tapElements.Length; i++)
                {
                    var first = tutorialObjects.First(x => x.name == tutorial.tapElements[i]);
                    if (first != null)
                    {
                        _clanPageInfo.hands[i].gameObject.SetActive(true);

                        _clanPageInfo.hands[i].SetParent(_clanPageInfo.back.transform.parent);

                        Vector2 tmpPos = new Vector2(first.transform.position.x, first.transform.position.y);
                        _clanPageInfo.hands[i].position = tmpPos;
                        _clanPageInfo.hands[i].eulerAngles = new Vector3(0, 0, tutorial.hands[i].RZ);
                    }
                }
            }

            if (tutorial.back != null)
            {
                _clanPageInfo.back.gameObject.SetActive(true);
            }

            if (!string.IsNullOrEmpty(tutorial.parentForBack))
            {
                GameObject targetForParent = tutorialObjects.First(x => x.name == tutorial.parentForBack);

                _clanPageInfo.back.SetParent(targetForParent.transform);
                _clanPageInfo.back.localScale = new Vector3(1f, 1f, 1f);
                _clanPageInfo.back.anchoredPosition = new Vector2(tutorial.back.posX, tutorial.back.posY);
            }
        }
    }

    /// <summary>
    /// Timeline with time 0.5: wait 0.5 s, show back and text, wait another 0.5 s more for
    /// per-letter text, wait 0.5 s, place the hands, then wait 0.25 s before unlocking. The total
    /// is 1.75 s with per-letter text and 1.25 s without.
    /// </summary>
    IEnumerator EnableArrow(bool enable, TutorialMeta tutorial = null, float time = 0f)
    {
        // When disabling, tutorial is null, so this call does nothing.
        EnableFade(tutorial);

        _canvasGroup.alpha = enable ? 1 : 0;

        _arrow.hands.ToList().ForEach(s => { s.gameObject.SetActive(false); });

        if (enable && tutorial != null)
        {
            // Interaction stays locked through the delays and the hand setup. It is unlocked at
            // the end, or by EnablePopUp if that stops this coroutine midway.
            InteractionLocker.DisableInteraction();
            _arrowLockedInteraction = true;

            yield return new WaitForSeconds(time);

            _arrow.back.gameObject.SetActive(true);

            // Stops an earlier slide of the back before a new position is set.
            _arrow.back.DOKill();

            if (tutorial.finishPos != null)
            {
                _arrow.back.anchoredPosition = new Vector3(tutorial.startPos.posX, tutorial.startPos.posY, _arrow.back.anchoredPosition3D.z);
                _arrow.back.DOAnchorPos3D(new Vector3(tutorial.finishPos.posX, tutorial.finishPos.posY, _arrow.back.anchoredPosition3D.z), 0.25f);
            }
            else
            {
                _arrow.back.anchoredPosition = new Vector2(tutorial.back.posX, tutorial.back.posY);
                _arrow.back.sizeDelta = new Vector2(tutorial.back.width, tutorial.back.height);
            }

            if (tutorial.GetLocalizedText() != null && tutorial.isPerLetters)
            {
                _arrow.text.text = string.Empty;
                // The typing starts only after this extra 0.5 s, once the back has settled from
                // its 0.25 s slide.
                yield return new WaitForSeconds(0.5f);
                _currentTutorial = tutorial;
                _currentTextMeshProUgui = _arrow.text;
                BeginDispayText();
            }
            else
                _arrow.text.text = tutorial.GetLocalizedText();

            yield return new WaitForSeconds(time);

            for (int i = 0; i < _arrow.animators.Count; i++)
            {
                _arrow.animators[i].enabled = true;
            }

            var tutorialObjects = GameObject.FindGameObjectsWithTag("MetaTutorial");

            // Reads the first tap element without a null or length check. Arrow steps therefore
            // need at least one entry, with "" selecting pin or anchored mode.
            string tapElementName = tutorial.tapElements[0];

            if (tapElementName != string.Empty)
            {
                for (int i = 0; i < tutorial.tapElements.Length; i++)
                {
                    var first = tutorialObjects.First(x => x.name == tutorial.tapElements[i]);
                    if (first != null)
                    {
                        _arrow.hands[i].gameObject.SetActive(true);

                        Vector2 tmpPos = new Vector2(first.transform.position.x + tutorial.hands[i].posX,
                            first.transform.position.y + tutorial.hands[i].posY);

                        tmpPos = Camera.main.WorldToScreenPoint(tmpPos);

                        _arrow.hands[i].position = tmpPos;
                        _arrow.hands[i].eulerAngles = new Vector3(0, 0, tutorial.hands[i].RZ);
                        _arrow.hands[i].localScale = Vector3.zero;
                        _arrow.hands[i].transform.DOScale(tutorial.handScale, 0.2f);
                    }
                }
            }
            else if (tutorial.pinTargets.Count > 0)
            {
                for (int i = 0; i < tutorial.pinTargets.Count; i++)
                {
                    var pinedTarget = tutorialObjects.FirstOrDefault(o => o.name == tutorial.pinTargets[i]);
                    if (pinedTarget != null)
                    {
                        _arrow.hands[i].gameObject.SetActive(true);

                        _arrow.hands[i].transform.SetParent(pinedTarget.transform);

                        _arrow.hands[i].transform.localPosition = new Vector2(0f, 0f);

                        _arrow.hands[i].anchoredPosition = new Vector2(tutorial.hands[i].posX, tutorial.hands[i].posY);

                        _arrow.hands[i].eulerAngles = new Vector3(0, 0, tutorial.hands[i].RZ);
                        _arrow.hands[i].localScale = tutorial.handScale;
                    }
                }
            }
            else
            {
                for (int i = 0; i < tutorial.hands.Count; i++)
                {
                    _arrow.hands[i].gameObject.SetActive(true);

                    _arrow.hands[i].anchoredPosition = new Vector2(tutorial.hands[i].posX, tutorial.hands[i].posY);

                    _arrow.hands[i].eulerAngles = new Vector3(0, 0, tutorial.hands[i].RZ);

                    // The fallback scales from the hand's current scale, not from zero, over 0.2
                    // s.
                    _arrow.hands[i].transform.DOScale(tutorial.handScale, 0.2f);
                }
            }

            if (!string.IsNullOrEmpty(tutorial.parentForBack))
            {
                GameObject targetForParent = tutorialObjects.First(x => x.name == tutorial.parentForBack);

                _arrow.back.SetParent(targetForParent.transform);
                _arrow.back.localScale = new Vector3(1f, 1f, 1f);
                _arrow.back.anchoredPosition3D = new Vector3(tutorial.back.posX, tutorial.back.posY, 0);
            }

            // The 0.25 s wait outlasts the 0.2 s hand scale tweens, so input returns after they
            // finish.
            yield return new WaitForSeconds(0.25f);

            _arrowLockedInteraction = false;
            InteractionLocker.EnableInteraction();

            if (ArrowToolTipEnded != null)
            {
                // Listeners are told only after input has been unlocked.
                ArrowToolTipEnded();
            }
        }
    }

    /// <summary>
    /// For each fade in the step, a pooled fade object is placed under the named target with the
    /// step's anchors, size, scale and position. Its alpha is then tweened to alphaPower over 0.8
    /// s.
    /// </summary>
    private void EnableFade(TutorialMeta tutorial = null)
    {
        //BackFade
        if (tutorial != null && tutorial.fades.Count > 0)
        {
            var tutorialObjects = GameObject.FindGameObjectsWithTag("MetaTutorial");
            for (int i = 0; i < tutorial.fades.Count; i++)
            {
                // Every parentForFade must name an active object tagged MetaTutorial, or First
                // throws.
                GameObject targetForFade = tutorialObjects.First(x => x.name == tutorial.fades[i].parentForFade);

                // The pool grows by one object when a step has more fades than any earlier step.
                // For example, a third fade with two pooled entries instantiates entry 2.
                if (_currentFades.Count <= i)
                {
                    var f = new TutorialMetaGameFade();

                    f.currentFade = Instantiate(GameManager.Instance.settings.tutorialFade);
                    // The index suffix tells the pooled instances apart by name.
                    f.currentFade.name = f.currentFade.name + " " + i;
                    f.fadeImage = f.currentFade.GetComponent<Image>();

                    _currentFades.Add(f);
                }
                else
                {
                    // Reused entries may have been deactivated by DisableFade, so they are turned
                    // back on.
                    _currentFades[i].currentFade.SetActive(true);
                }


                RectTransform tmp = _currentFades[i].currentFade.GetComponent<RectTransform>();

                tmp.SetParent(targetForFade.transform);

                // As first sibling, the fade is drawn behind the target's other children.
                if (tutorial.fades[i].setAsFirstSibling)
                    tmp.SetAsFirstSibling();

                tmp.anchoredPosition3D = Vector3.zero;
                tmp.anchorMin = tutorial.fades[i].anchorMin;
                tmp.anchorMax = tutorial.fades[i].anchorMax;
                tmp.sizeDelta = tutorial.fades[i].sizeDelta;
                tmp.localScale = tutorial.fades[i].localScale;

                tmp.anchoredPosition3D = tutorial.fades[i].anchoredPos;

                Image imageF = _currentFades[i].fadeImage;
                // DOKill stops a running fade-out, so its DisableFade callback cannot switch this
                // fade off again. The tween then goes from the current alpha to alphaPower.
                imageF.DOKill();
                imageF.DOColor(new Color(imageF.color.r, imageF.color.g, imageF.color.b, tutorial.fades[i].alphaPower),
                    0.8f);
            }
        }
    }

    /// <summary>
    /// A plain Hint is the skip-hint flow with isSkip false. That makes DisablePopUp abort it.
    /// </summary>
    void EnableHint(bool enable, TutorialMeta tutorial = null)
    {
        EnableSkipHint(enable, tutorial, false);
    }

    void EnableSkipHint(bool enable, TutorialMeta tutorial = null, bool isSkip = true)
    {
        _canvasGroup.alpha = enable ? 1 : 0;
        _canvasGroup.interactable = enable;
        _canvasGroup.blocksRaycasts = enable;

        if (enable && tutorial!=null)
        {
            // A hint is spawned only when the progress list exists and has no entry whose level
            // number matches this step's level. The hands are placed either way.
            if (PlayerProgressManager.Instance.progress.metaTutorial != null)
            {
                if (PlayerProgressManager.Instance.progress.metaTutorial.Find(x =>
                        x.levelNumber == tutorial.level) == null)
                {
                    _hintTrigger.SetData(tutorial.GetLocalizedText());
                    _hintSkipping = isSkip;
                    // A duration of float.MaxValue keeps the hint up until it is closed. Its
                    // vertical placement comes from back.posY.
                    _currentHint = _hintTrigger.SpawnHint(true, float.MaxValue, tutorial.back.posY, HintType.DialogBig, isSkip, true);
                    // A hint only queued behind another one comes back null.
                    if (_currentHint != null)
                        _currentHint.HintDisable += OnHintDisable;
                }
            }

            // Hint steps reuse the continue layout's hands: anchored mode when tapElements is
            // null, camera-converted target mode otherwise.
            if (tutorial.tapElements == null)
            {
                for (int i = 0; i < tutorial.hands.Count; i++)
                {
                    _continue.hands[i].gameObject.SetActive(true);

                    _continue.hands[i].anchoredPosition = new Vector2(tutorial.hands[i].posX, tutorial.hands[i].posY);

                    _continue.hands[i].eulerAngles = new Vector3(0, 0, tutorial.hands[i].RZ);

                    _continue.hands[i].localScale = tutorial.handScale;
                }
            }
            else
            {
                var tutorialObjects = GameObject.FindGameObjectsWithTag("MetaTutorial");

                for (int i = 0; i < tutorial.tapElements.Length; i++)
                {
                    var first = tutorialObjects.First(x => x.name == tutorial.tapElements[i]);
                    if (first != null)
                    {
                        _continue.hands[i].gameObject.SetActive(true);

                        Vector2 tmpPos = new Vector2(first.transform.position.x + tutorial.hands[i].posX,
                            first.transform.position.y + tutorial.hands[i].posY);

                        tmpPos = Camera.main.WorldToScreenPoint(tmpPos);

                        _continue.hands[i].position = tmpPos;
                        _continue.hands[i].eulerAngles = new Vector3(0, 0, tutorial.hands[i].RZ);
                        _continue.hands[i].localScale = Vector3.zero;
                        _continue.hands[i].transform.DOScale(tutorial.handScale, 0.2f);
                    }
                }
            }
            // Removing and then adding keeps exactly one subscription, however often this runs.
            // Removing an absent handler does nothing.
            LoaderScene.OnLoadingScene -= OnLoadingScene;
            LoaderScene.OnLoadingScene += OnLoadingScene;
            _continue.back.anchoredPosition = new Vector2(-1500, -1500f);
        }
    }

    /// <summary>
    /// Unsubscribes itself, so each hint reports its closing only once. It then hides the continue
    /// hands and advances the tutorial as the continue button would.
    /// </summary>
    private void OnHintDisable(Hint hint)
    {
        hint.HintDisable -= OnHintDisable;

        for (int i = 0; i < _continue.hands.Length; i++)
        {
            _continue.hands[i].gameObject.SetActive(false);
        }

        if (OnClickContinueButton != null)
        {
            OnClickContinueButton();
        }
    }
    
    /// <summary>
    /// Acts once per subscription and moves the continue hands back under this popup, so they do
    /// not stay children of scene objects during the load.
    /// </summary>
    private void OnLoadingScene()
    {
        LoaderScene.OnLoadingScene -= OnLoadingScene;
        
        // Unity's bool check on transform is false once this object has been destroyed. Empty or
        // missing hands mean there is nothing to move.
        if (!transform || _continue.hands == null || _continue.hands.Length <= 0)
        {
            return;
        }
        
        for (int i = 0; i < _continue.hands.Length; i++)
        {
            _continue.hands[i].SetParent(transform);
        }
    }

    /// <summary>
    /// Raises the continue event. The null check keeps a call with no listeners from throwing.
    /// </summary>
    public void Continue()
    {
        if (OnClickContinueButton != null)
        {
            OnClickContinueButton();
        }
    }

    /// <summary>
    /// Raises the skip event, with the same null check as Continue.
    /// </summary>
    public void Skip()
    {
        if (OnSkipTutorialButton != null)
        {
            OnSkipTutorialButton();
        }
    }
    
    /// <summary>
    /// Acts only when ready is true and the popup is visible. Continue hands that sit under a
    /// different parent than the back are moved to last sibling, so they draw above their siblings.
    /// </summary>
    private void OnFacebookStatusChange(bool ready)
    {
        if (ready && _canvasGroup.alpha > 0f)
        {
            for (int i = 0; i < _continue.hands.Length; i++)
            {
                if (_continue.hands[i].transform.parent != _continue.back.transform.parent)
                {
                    _continue.hands[i].SetAsLastSibling();
                }
            }
        }
    }

    private void BeginDispayText()
    {
        // The handle is kept so OnPointerClick can stop this run.
        _lastCoroutine = StartCoroutine(ShowText());
    }

    IEnumerator ShowText()
    {
        // Splitting on single spaces turns double spaces into empty words, which still add a
        // space.
        string[] words = _currentTutorial.GetLocalizedText().Split(' ');

        _currentTextMeshProUgui.ForceMeshUpdate();
        // If empty text measures 0 lines, the baseline starts at 1, the line the first word lands
        // on.
        int oldLineState = _currentTextMeshProUgui.textInfo.lineCount + 1;

        for (int i = 0; i < words.Length; i++)
        {
            // The word is appended only to measure whether it wraps. It is removed again in either
            // branch.
            _currentTextMeshProUgui.text += words[i] + " ";

            _currentTextMeshProUgui.ForceMeshUpdate();

            if (oldLineState == _currentTextMeshProUgui.textInfo.lineCount && !words[i].Contains("@"))
            {
                // Removing the word's length plus one drops the word and the space just appended.
                _currentTextMeshProUgui.text = _currentTextMeshProUgui.text.Substring(0,
                    _currentTextMeshProUgui.text.Length - words[i].Length - 1);

                for (int j = 0; j < words[i].Length; j++)
                {
                    _currentTextMeshProUgui.text += words[i][j];
                    yield return new WaitForSeconds(DELAY_PER_LETER);
                }

                _currentTextMeshProUgui.text += " ";
            }
            else
            {
                _currentTextMeshProUgui.text = _currentTextMeshProUgui.text.Substring(0,
                    _currentTextMeshProUgui.text.Length - words[i].Length - 1);

                // An explicit line break replaces the automatic wrap, so the word starts cleanly
                // on its own line.
                _currentTextMeshProUgui.text += "\n";

                for (int j = 0; j < words[i].Length; j++)
                {
                    if (words[i][j].ToString() != "@")
                    {
                        _currentTextMeshProUgui.text += words[i][j];
                    }

                    yield return new WaitForSeconds(DELAY_PER_LETER);
                }

                _currentTextMeshProUgui.text += " ";

                _currentTextMeshProUgui.ForceMeshUpdate();
                // The line count after the break becomes the new baseline for the following words.
                oldLineState = _currentTextMeshProUgui.textInfo.lineCount;
            }
        }

        // Clearing the handle tells OnPointerClick that there is nothing left to skip.
        _lastCoroutine = null;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Acts only while typing is in progress. Otherwise a click does nothing.
        if (_lastCoroutine != null)
        {
            StopCoroutine(_lastCoroutine);
            _lastCoroutine = null;

            // Shows the whole text at once, with "@" turned into a line break. For example, "Hi
            // @there" becomes "Hi \nthere", matching the typed result apart from the trailing
            // space.
            string text = _currentTutorial.GetLocalizedText().Replace("@", "\n");

            _currentTextMeshProUgui.text = text;
        }
    }

    void UpdateLocales()
    {
        // The label text comes from the default localization category under the key "Continue".
        continueButtonLabel.text = "Continue".Localize(LocalesCategory.Default);
    }

    /// <summary>
    /// Polls once per frame until a touch exists or any key goes down, then raises the skip event.
    /// The do-while lets at least one frame pass before input is checked.
    /// </summary>
    IEnumerator WaitCoroutine()
    {
        do
        {
            yield return null;
        } while (Input.touches.Length == 0 && !Input.anyKeyDown);

        if (OnSkipTutorialButton != null)
        {
            OnSkipTutorialButton();
        }
    }

    /// <summary>
    /// Serializable, so each layout's parts can be assigned in the inspector.
    /// </summary>
    [Serializable]
    private struct PopUp
    {
        /// <summary>
        /// The panel that carries the text. It is positioned, sized or reparented from the step's
        /// back data.
        /// </summary>
        public RectTransform back;
        public RectTransform[] hands;
        /// <summary>
        /// Enabled when a layout is shown. Only the tap animators are disabled again, in
        /// DisablePopUp.
        /// </summary>
        public List<Animator> animators;
        public RectTransform skip;
        public TextMeshProUGUI text;
    }
}
