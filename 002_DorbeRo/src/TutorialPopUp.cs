/*
 * Shows one tutorial step at a time in one of four overlay popups: tap, tap with arrow, continue
 * and animated. Each popup is a CanvasGroup that fades in over half a second. EnablePopUp picks
 * the popup from substrings of the step's type and hides the other three. It then places the
 * chosen popup's hand markers and background from the step's data and fills its text. An Image
 * that blocks input is switched on and off along the way, so the order of the show and hide calls
 * decides whether input stays blocked. Static events report when a step is shown or hidden, when
 * continue is pressed and when an animated step ends.
 */
using System;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Match2.TutorialJson;
using Debug = CustomDebugLogger;

public class TutorialPopUp : MonoBehaviour
{
    public delegate void ContinueTutorialButton();
    public static event ContinueTutorialButton OnClickContinueButton;

    public delegate void AnimationTutorialEnd();
    /// <summary>
    /// Raised first in EndAnimationTutorial, before the spawned animation is destroyed.
    /// </summary>
    public static event AnimationTutorialEnd OnAnimationTutorialEnd;

    /// <summary>
    /// OnEnableTutorial(true) -> Tutorial was enabled.
    /// OnEnableTutorial(false) -> Tutorial was disabled.
    /// </summary>
    public static event System.Action<bool> OnEnableTutorial = delegate { };

    [Serializable]
    public class PopUp
    {
        /// <summary>
        /// Fading this group's alpha shows or hides the popup; DisablePopUp treats any alpha above
        /// 0 as visible.
        /// </summary>
        public CanvasGroup canvasGroup;
        public RectTransform back;
        /// <summary>
        /// Matched by index with the step's hand entries, so it needs at least as many items as the
        /// step has hands.
        /// </summary>
        public RectTransform[] hands;
        /// <summary>
        /// UpdateLocales writes to this legacy Text when it is assigned and to textMP otherwise.
        /// </summary>
        public Text text;
        public TextMeshProUGUI textMP;
    }

    [SerializeField] private PopUp _tapArrow;
    
    [SerializeField] private PopUp _tap;

    [SerializeField] private PopUp _continue;

    [Serializable]
    public class AnimPopUp : PopUp
    {
        /// <summary>
        /// Parent for the spawned animation prefab, which is placed at this parent's origin at unit
        /// scale.
        /// </summary>
        public Transform animParent;
        public TextMeshProUGUI title;
        /// <summary>
        /// Holds the animation spawned for the current step; it is replaced each time a step is
        /// shown and destroyed by EndAnimationTutorial.
        /// </summary>
        public GameObject prefabInstance;
    }

    [SerializeField] private AnimPopUp _animationTutorial;

    /// <summary>
    /// Input blocker whose enabled and raycastTarget flags are switched together in every place
    /// they change.
    /// </summary>
    [SerializeField] private Image _blockRayCast = default;

    /// <summary>
    /// Cleared by HideRayCast and EndAnimationTutorial, so it drops to false once a tap popup
    /// finishes fading in or an animated step ends.
    /// </summary>
    public bool _isStartingShowTutorStep;

    /// <summary>
    /// Types are matched by substring, in this order. A type containing both Tap and Continue shows
    /// a tap popup. A type with none of the checked words shows the animated popup. Example: a type
    /// containing Tap and Arrow shows the arrow popup.
    /// </summary>
    public void EnablePopUp(Tutorial tutorial)
    {
        if (tutorial.type.Contains("Tap"))
        {
            if (tutorial.type.Contains("Arrow"))
            {
                EnableTap(false);
                EnableContinue(false);
                EnableAnimationTutorial(false);
                
                // Blocker trace for this branch: EnableTap(false) turns the blocker off,
                // EnableAnimationTutorial(false) turns it back on, and the arrow popup turns it
                // off when its fade-in completes after 0.5 s. Input therefore stays blocked while
                // the arrow appears.
                EnableTapArrow(true, tutorial);
            }
            else
            {
                // Here the tap popup is shown first and EnableTapArrow(false) runs last. Its
                // HideRayCast call turns the blocker off at once rather than after the fade.
                EnableTap(true, tutorial);
                EnableContinue(false);
                EnableAnimationTutorial(false);
                
                EnableTapArrow(false);
            }
        }
        else if (tutorial.type.Contains("Continue"))
        {
            EnableTap(false);
            EnableContinue(true, tutorial);
            EnableAnimationTutorial(false);
            
            // This final EnableTapArrow(false) also turns the blocker off, undoing
            // EnableAnimationTutorial(false) just above.
            EnableTapArrow(false);
        }
        else
        {
            EnableTap(false);
            EnableContinue(false);
            EnableTapArrow(false);
            // Shown last because EnableAnimationTutorial turns the blocker on; the hide calls
            // above would otherwise switch it off again while the animation plays.
            EnableAnimationTutorial(true, tutorial);
        }
        // The event starts with an empty handler, so it can be raised with no subscribers.
        OnEnableTutorial.Invoke(true);
    }

    /// <summary>
    /// Shows or hides the arrow popup and, when a step is given, lays it out. Hiding zeroes alpha
    /// and releases the blocker at once; showing fades in and releases the blocker when the fade
    /// completes.
    /// </summary>
    private void EnableTapArrow(bool enable, Tutorial tutorial = null)
    {
        if (enable)
        {
            _tapArrow.canvasGroup.gameObject.SetActive(true);
            _tapArrow.canvasGroup.DOFade(1, 0.5f).OnComplete(HideRayCast);
        }
        else
        {
            _tapArrow.canvasGroup.alpha = 0;
            _tapArrow.canvasGroup.gameObject.SetActive(false);
            HideRayCast();
        }
        
        // Every hand is hidden first, so only the hands placed below for this step end up visible.
        _tapArrow.hands.ToList().ForEach(s => s.gameObject.SetActive(false));

        if (enable && tutorial != null)
        {
            // tapElements must hold at least one entry. When hands are placed by scene object
            // name, it needs one entry per hand.
            var firstTapElemet = tutorial.tapElements[0];
            // A name containing an underscore or (Clone) is treated as a scene object to follow;
            // other steps use fixed anchored positions from the step data.
            if (firstTapElemet.Contains("_") || firstTapElemet.Contains("(Clone)"))
            {
                for (int i = 0; i < tutorial.hand.Count; i++)
                {
                    var findedObject = GameObject.Find(tutorial.tapElements[i]);
                    // Hands whose object is not found stay hidden.
                    if (findedObject != null)
                    {
                        string[] tapElements = tutorial.tapElements[i].Split('_');
                        int rotationZ = 0;
                        // A name ending in an underscore splits to an empty last part. Example:
                        // Box_ splits to Box and an empty string. With RZ -45 the hand is shifted
                        // by 1 world unit on x and y; with RZ 90 it is not shifted. Box_3 is never
                        // shifted.
                        if (tapElements[tapElements.Length - 1] == string.Empty)
                        {
                            rotationZ = tutorial.hand[i].RZ > 0 ? 0 : 1;
                        }
                        
                        _tapArrow.hands[i].gameObject.SetActive(true);
                        // Uses world position, unlike the fixed branch below, which sets
                        // anchoredPosition.
                        Vector3 newPos = new Vector3(findedObject.transform.position.x + rotationZ, findedObject.transform.position.y + rotationZ, findedObject.transform.position.z);
                        _tapArrow.hands[i].eulerAngles = new Vector3(0, 0, tutorial.hand[i].RZ);
                        _tapArrow.hands[i].position = newPos;
                    }
                }
            }
            else
            {
                for (int i = 0; i < tutorial.hand.Count; i++)
                {
                    _tapArrow.hands[i].gameObject.SetActive(true);
                    _tapArrow.hands[i].anchoredPosition = new Vector2(tutorial.hand[i].posX, tutorial.hand[i].posY);
                    _tapArrow.hands[i].eulerAngles = new Vector3(0, 0, tutorial.hand[i].RZ);
                }
            }
            // The background's position and size come straight from the step, in anchored units.
            _tapArrow.back.anchoredPosition = new Vector2(tutorial.back.posX, tutorial.back.posY);
            _tapArrow.back.sizeDelta = new Vector2(tutorial.back.width, tutorial.back.height);

            UpdateLocales(_tapArrow, tutorial.GetLocalizedText());
        }
    }

    /// <summary>
    /// Does nothing unless at least one popup still has alpha above 0, so the hidden event is
    /// raised only when something was visible.
    /// </summary>
    public void DisablePopUp()
    {
        if (_tap.canvasGroup.alpha > 0 || _continue.canvasGroup.alpha > 0 || _animationTutorial.canvasGroup.alpha > 0 || _tapArrow.canvasGroup.alpha > 0)
        {
            // Killing the tweens first stops a running fade from raising alpha again. Killed
            // tweens do not complete, so their HideRayCast callbacks never run.
            _tap.canvasGroup.DOKill();
            _continue.canvasGroup.DOKill();
            _animationTutorial.canvasGroup.DOKill();
            _tapArrow.canvasGroup.DOKill();
            // The blocker is switched on here and released below only when the match manager
            // reports that the tutorial has ended. Otherwise input stays blocked after hiding.
            _blockRayCast.raycastTarget = true;
            _blockRayCast.enabled = true;
            _tap.canvasGroup.alpha = 0;
            _tapArrow.canvasGroup.alpha = 0;
            _continue.canvasGroup.alpha = 0;
            _animationTutorial.canvasGroup.alpha = 0;
            _tap.canvasGroup.gameObject.SetActive(false);
            _tapArrow.canvasGroup.gameObject.SetActive(false);
            _continue.canvasGroup.gameObject.SetActive(false);
            _animationTutorial.canvasGroup.gameObject.SetActive(false);
            _tap.canvasGroup.interactable = false;
            _tap.canvasGroup.blocksRaycasts = false;
            _tapArrow.canvasGroup.interactable = false;
            _tapArrow.canvasGroup.blocksRaycasts = false;
            _continue.canvasGroup.interactable = false;
            _continue.canvasGroup.blocksRaycasts = false;
            _animationTutorial.canvasGroup.interactable = false;
            _animationTutorial.canvasGroup.blocksRaycasts = false;

            if (MatchManager.Instance.isEndedTutorial)
            {
                HideRayCast();
            }

            OnEnableTutorial.Invoke(false);
        }
    }

    /// <summary>
    /// Same layout rules as EnableTapArrow, applied to the plain tap popup.
    /// </summary>
    private void EnableTap(bool enable, Tutorial tutorial = null)
    {
        if (enable)
        {
            _tap.canvasGroup.gameObject.SetActive(true);
            _tap.canvasGroup.DOFade(1, 0.5f).OnComplete(HideRayCast);
        }
        else
        {
            _tap.canvasGroup.alpha = 0;
            _tap.canvasGroup.gameObject.SetActive(false);
            HideRayCast();
        }
        
        _tap.hands.ToList().ForEach(s => s.gameObject.SetActive(false));

        if (enable && tutorial != null)
        {
            var firstTapElemet = tutorial.tapElements[0];
            if (firstTapElemet.Contains("_") || firstTapElemet.Contains("(Clone)"))
            {
                for (int i = 0; i < tutorial.hand.Count; i++)
                {
                    var findedObject = GameObject.Find(tutorial.tapElements[i]);
                    if (findedObject != null)
                    {
                        string[] tapElements = tutorial.tapElements[i].Split('_');
                        int rotationZ = 0;
                        if(tapElements[tapElements.Length-1] == string.Empty)
                        {
                            rotationZ = tutorial.hand[i].RZ > 0 ? 0 : 1;
                        }
                        
                        _tap.hands[i].gameObject.SetActive(true);
                        Vector3 newPos = new Vector3(findedObject.transform.position.x + rotationZ, findedObject.transform.position.y + rotationZ, findedObject.transform.position.z);
                        _tap.hands[i].eulerAngles = new Vector3(0, 0, tutorial.hand[i].RZ);
                        _tap.hands[i].position = newPos;
                    }
                }
            }
            else
            {
                for (int i = 0; i < tutorial.hand.Count; i++)
                {
                    _tap.hands[i].gameObject.SetActive(true);
                    _tap.hands[i].anchoredPosition = new Vector2(tutorial.hand[i].posX, tutorial.hand[i].posY);
                    _tap.hands[i].eulerAngles = new Vector3(0, 0, tutorial.hand[i].RZ);
                }
            }
            _tap.back.anchoredPosition = new Vector2(tutorial.back.posX, tutorial.back.posY);
            _tap.back.sizeDelta = new Vector2(tutorial.back.width, tutorial.back.height);

            UpdateLocales(_tap, tutorial.GetLocalizedText());
        }
    }

    /// <summary>
    /// Releases input by clearing both blocker flags and the step flag; also used as the fade-in
    /// completion callback of the two tap popups.
    /// </summary>
    public void HideRayCast()
    {
        _blockRayCast.raycastTarget = false;
        _blockRayCast.enabled = false;
        _isStartingShowTutorStep = false;
    }

    /// <summary>
    /// Unlike the tap popups, this leaves the blocker alone. Instead it makes its own group
    /// interactable and raycast-blocking only while shown.
    /// </summary>
    private void EnableContinue(bool enable, Tutorial tutorial = null)
    {
        _continue.canvasGroup.gameObject.SetActive(enable);

        if (enable)
        {
            // There is no completion callback, so the blocker is not released when this fade ends.
            _continue.canvasGroup.DOFade(1, 0.5f);
        }
        else
        {
            _continue.canvasGroup.alpha = 0;
        }

        _continue.canvasGroup.interactable = enable;
        _continue.canvasGroup.blocksRaycasts = enable;

        _continue.hands.ToList().ForEach(s => s.gameObject.SetActive(false));

        if (enable && tutorial != null)
        {
            // Hand placement and background layout follow the same rules as EnableTapArrow.
            var firstTapElemet = tutorial.tapElements[0];
            if (firstTapElemet.Contains("_") || firstTapElemet.Contains("(Clone)"))
            {
                for (int i = 0; i < tutorial.hand.Count; i++)
                {
                    var findedObject = GameObject.Find(tutorial.tapElements[i]);
                    if (findedObject != null)
                    {
                        string[] tapElements = tutorial.tapElements[i].Split('_');
                        int rotationZ = 0;
                        if (tapElements[tapElements.Length - 1] == string.Empty)
                        {
                            rotationZ = tutorial.hand[i].RZ > 0 ? 0 : 1;
                        }

                        _continue.hands[i].gameObject.SetActive(true);
                        Vector3 newPos = new Vector3(findedObject.transform.position.x + rotationZ,
                            findedObject.transform.position.y + rotationZ, findedObject.transform.position.z);
                        _continue.hands[i].eulerAngles = new Vector3(0, 0, tutorial.hand[i].RZ);
                        _continue.hands[i].position = newPos;
                    }
                }
            }
            else
            {
                for (int i = 0; i < tutorial.hand.Count; i++)
                {
                    _continue.hands[i].gameObject.SetActive(true);
                    _continue.hands[i].anchoredPosition = new Vector2(tutorial.hand[i].posX, tutorial.hand[i].posY);
                    _continue.hands[i].eulerAngles = new Vector3(0, 0, tutorial.hand[i].RZ);
                }
            }

            _continue.back.anchoredPosition = new Vector2(tutorial.back.posX, tutorial.back.posY);
            _continue.back.sizeDelta = new Vector2(tutorial.back.width, tutorial.back.height);

            UpdateLocales(_continue, tutorial.GetLocalizedText());
        }
    }

    /// <summary>
    /// Plays the click sound before notifying subscribers; with no subscribers, only the sound
    /// plays.
    /// </summary>
    public void Continue()
    {
        SoundManager.Instance.PlaySfxSound("action_button_sound_view_v2");
        if (OnClickContinueButton != null)
        {
            OnClickContinueButton();
        }
    }

    /// <summary>
    /// The legacy Text wins when both are assigned; textMP must be set when text is not.
    /// </summary>
    private static void UpdateLocales(PopUp tutorialPopUp, string message)
    {
        if (tutorialPopUp.text != null)
        {
            tutorialPopUp.text.text = message;
        }
        else
        {
            tutorialPopUp.textMP.text = message;
        }
    }

    /// <summary>
    /// Turns the blocker on whether showing or hiding; for an animated step it stays on until
    /// EndAnimationTutorial.
    /// </summary>
    private void EnableAnimationTutorial(bool enable, Tutorial tutorial = null)
    {
        if (enable)
        {
            _animationTutorial.canvasGroup.gameObject.SetActive(true);

            // When a step is given, the callback reads prefabInstance after 0.5 s. By then the
            // instantiation further down this method has stored the new instance, so the Animator
            // it enables belongs to this step.
            _animationTutorial.canvasGroup.DOFade(1, 0.5f).OnComplete(() =>
            {
                _animationTutorial.prefabInstance.GetComponent<Animator>().enabled = true;
            });
        }
        else
        {
            _animationTutorial.canvasGroup.alpha = 0;
            _animationTutorial.canvasGroup.gameObject.SetActive(false);
        }

        _blockRayCast.raycastTarget = true;
        _blockRayCast.enabled = true;

        // The group takes input only while shown.
        _animationTutorial.canvasGroup.interactable = enable;
        _animationTutorial.canvasGroup.blocksRaycasts = enable;

        if (enable && tutorial != null)
        {
            _animationTutorial.back.anchoredPosition = new Vector2(tutorial.back.posX, tutorial.back.posY);
            // The localized text is split at its first comma only. Example: Swap,Drag two tiles,
            // then release gives the title Swap and the body Drag two tiles, then release. The
            // text needs a comma, since msg[1] is read below.
            var msg = tutorial.GetLocalizedText().Split(new[] { ',' }, 2);
            _animationTutorial.title.text = msg[0];

            if (_animationTutorial.text != null)
            {
                _animationTutorial.text.text = msg[1];
            }
            else
            {
                _animationTutorial.textMP.text = msg[1];
            }

            // The title also names the prefab, loaded from Resources under Tutorials/, so each
            // title must match a prefab there.
            _animationTutorial.prefabInstance =
                Instantiate(Resources.Load<GameObject>("Tutorials/" + msg[0]));
            // SetParent keeps world position and scale by default, so local scale and position are
            // reset afterwards to put the animation at the parent's origin at unit size.
            _animationTutorial.prefabInstance.transform.SetParent(_animationTutorial.animParent);
            _animationTutorial.prefabInstance.transform.localScale = Vector3.one;
            _animationTutorial.prefabInstance.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Notifies listeners, removes the spawned animation and releases input the same way
    /// HideRayCast does; the popup's canvas group is not changed here.
    /// </summary>
    public void EndAnimationTutorial()
    {
        if (OnAnimationTutorialEnd != null)
        {
            OnAnimationTutorialEnd();
        }

        if (_animationTutorial.prefabInstance != null)
        {
            Destroy(_animationTutorial.prefabInstance);
        }
        
        _blockRayCast.raycastTarget = false;
        _blockRayCast.enabled = false;
        _isStartingShowTutorStep = false;
    }
}
