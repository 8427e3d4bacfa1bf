/*
 * Shows a hint when clicked or when SpawnHint is called. The HintBank is loaded lazily from
 * Resources. The message comes from HintLocalization, with its tag filled from messageData or from
 * a public method on selectedComponent called by name through reflection. The result is then
 * passed to the bank. While enabled, the component follows InteractionLocker events, and a locked
 * trigger spawns nothing unless the caller overrides the lock.
 */
using System.Reflection;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HintTrigger : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Already carries the "tooltip_" prefix, matching the form HintLocalization stores.
    /// </summary>
    public string messageKey = HintLocalization.defaultMessage.messageKey;
    public GameObject targetObject;
    public int selectedComponentIndex;
    public int selectedFieldIndex;
    public int selectedMethodIndex;
    public string messageData;
    public Object selectedComponent;
    public string componentMethod;
    public HintType type;

    private const  string PathToScriptableObject = "ScriptableObject/HintBank";
    private HintBank _hintBank;
    private Graphic  _localGraphic;
    private bool     _interactionEnabled = true;

    /// <summary>
    /// Loads once and caches; a missing asset throws FileNotFoundException rather than returning
    /// null.
    /// </summary>
    private HintBank HintBank
    {
        get
        {
            if (_hintBank != null) return _hintBank;

            _hintBank = Resources.Load<HintBank>(PathToScriptableObject);
            if (_hintBank == null)
            {
                throw new FileNotFoundException("ScriptableObject with path: " + PathToScriptableObject + " not found!");
            }

            return _hintBank;
        }
    }

    private void Awake()
    {
        CacheComponents();
    }

    public void CacheComponents()
    {
        _localGraphic = GetComponent<Graphic>();
    }

    private void Start()
    {
        SetDefaultParameters();
    }

    private void SetDefaultParameters()
    {
        if (_localGraphic != null)
        {
            // Makes the Graphic receive raycasts so OnPointerClick can fire; objects without a
            // Graphic are left unchanged.
            _localGraphic.raycastTarget = true;
        }
    }

/////////////////////////////////////
// Event handling methods:
/////////////////////////////////////

    public void OnPointerClick(PointerEventData data)
    {
        // Clicks are ignored while the remaining-moves animation plays, and after level completion
        // unless a tutorial is active.
        if (RemainingMovesAnimator.Instance != null && RemainingMovesAnimator.Instance.IsAnimating)
            return;

        if (MatchManager.Instance.isCompletedLevel && !TutorialMetaGame.IsAnyTutorialActive)
            return;

        // Clicks always ask for a 2.5 s Rectangle, though a Flash trigger still shows as Flash
        // (see SpawnHint).
        SpawnHint(hintDuration:2.5f, newType:HintType.Rectangle);
    }

    public Hint SpawnHint(bool overrideInteractionLock = false, float hintDuration = 2.5f, float yOffset = 0f,
        HintType newType = HintType.Rectangle, bool isSkip = true, bool blockUI = true)
    {
        // Returns null while interaction is locked, unless overrideInteractionLock is set.
        if (_interactionEnabled || overrideInteractionLock)
        {
            if (HintBank == null)
                throw new System.NullReferenceException("Link to bank is broken. Reset hint trigger component.");

            // For any non-Flash trigger, the stored type is overwritten for good: a Circle trigger
            // spawned with the default newType becomes Rectangle. Flash is kept.
            if (type != HintType.Flash)
            {
                type = newType;
                // May return null when the bank queues or drops the request.
                return HintBank.ViewHintWithMessage(newType, messageKey, GetFormatedMessage(), hintDuration, yOffset, isSkip, blockUI);
            }

            return HintBank.ViewHintWithMessage(type, messageKey, GetFormatedMessage(), hintDuration, yOffset, isSkip, blockUI);
        }
        return null;
    }

    /// <summary>
    /// Tied to OnEnable and OnDisable. _interactionEnabled is not reset on enable, so it keeps the
    /// last state received.
    /// </summary>
    private void IsSubscribedToInteractionLock(bool IsSubscribed)
    {
        if (IsSubscribed)
        {
            InteractionLocker.OnInteractionEnabled += EnableInteractionHandler;
            InteractionLocker.OnInteractionDisabled += DisableInteractionHandler;
        }
        else
        {
            InteractionLocker.OnInteractionEnabled -= EnableInteractionHandler;
            InteractionLocker.OnInteractionDisabled -= DisableInteractionHandler;
        }
    }

    private void EnableInteractionHandler()
    {
        _interactionEnabled = true;

    }

    private void DisableInteractionHandler()
    {
        _interactionEnabled = false;
    }

/////////////////////////////////////
// Localization:
/////////////////////////////////////

    public void SetData(string data)
    {
        // Called by HintRuntimeData; GetFormatedMessage can later overwrite it with the reflected
        // method's result.
        messageData = data;
    }

    public string GetFormatedMessage()
    {
        // The tag checks below each localize the message again.
        string targetMessage = HintLocalization.GetMessage(messageKey);

        if (HintLocalization.MessageContainsExternalDataTag(messageKey)
            ||
            HintLocalization.MessageContainsRuntimeDataTag(messageKey))
        {
            targetMessage = InsertMesageDataInMessage(targetMessage);
        }
        return targetMessage;
    }

    private string InsertMesageDataInMessage(string message)
    {
        // The method is invoked with no arguments, so it must be a parameterless public instance
        // method. Its result replaces messageData and stays stored.
        if(!string.IsNullOrEmpty(componentMethod))
        {
            MethodInfo targetMethod = selectedComponent.GetType().GetMethod(componentMethod,
                BindingFlags.Instance | BindingFlags.Public);
            if(targetMethod != null)
            {
                messageData = targetMethod.Invoke(selectedComponent, null).ToString();
            }
        }
        // External is checked first, and only one tag kind is replaced, every occurrence of it; a
        // text holding both tags keeps its runtime tag.
        if(message.Contains(HintLocalization.EXTERNAL_DATA_TAG))
        {
            return message.Replace(HintLocalization.EXTERNAL_DATA_TAG, messageData);
        }
        if (message.Contains(HintLocalization.RUNTIME_DATA_TAG))
        {
            return message.Replace(HintLocalization.RUNTIME_DATA_TAG, messageData);
        }
        // Reached only when the text contains neither tag, which GetFormatedMessage's check
        // prevents.
        throw new System.Exception("Unknow tag in message: " + message );
    }

    private void OnEnable()
    {
        IsSubscribedToInteractionLock(true);
    }

    private void OnDisable()
    {
        IsSubscribedToInteractionLock(false);
    }
}
/// <summary>
/// Matched against each prefab's type by HintBank. Flash is the one value SpawnHint never
/// overrides.
/// </summary>
public enum HintType
{
    Rectangle,
    Circle,
    Arrow,
    Flash,
    Plunger
}
