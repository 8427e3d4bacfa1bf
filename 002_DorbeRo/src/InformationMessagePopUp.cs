/*
 * Information popup whose text is chosen by the static MessageType. Show enables the popup, runs
 * the timed base entrance, plays the character's InfoPointLock animation and enables interaction.
 * OnEnabledPopUp subscribes to locale changes and builds the text, and DisabledPopUp unsubscribes.
 * The localized string is split into _messageQueue by MessageSplit and shown through UpdateText.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using DorbeRo.Match2;
using ExtensionMethods;
using Localization;
using TelreVex.Map;

public class InformationMessagePopUp : MessagePopUpBase
{
    public enum MessageTypes
    {
        EpisodeGreating,
        EpisodeCompleted,
    }

    [SerializeField] protected TextMeshProUGUI _characterName;
    [SerializeField] private List<LocaleMessageData> _messageTypesLocales;
    /// <summary>
    /// Static, so callers set it before the popup opens; it is read again on every bind.
    /// </summary>
    public static MessageTypes MessageType { get; set; }

    public override void Show()
    {
        EnabledPopUp();

        base.Show(SHOW_TIME);
        CharacterPool.Instance.characterObject.PlayAnimation(CharacterAnim.InfoPointLock);

		InteractionLocker.EnableInteraction();
    }

    public override void OnEnabledPopUp()
    {
        LocaleManager.Instance.OnLocaleChangedEvent += UpdateLocales;
        BindView();
    }

	protected override void DisabledPopUp()
	{
		base.DisabledPopUp();
		LocaleManager.Instance.OnLocaleChangedEvent -= UpdateLocales;
	}

	private void BindView()
    {
        // Find returns the first entry with a matching type. If none matches, the queue holds a
        // placeholder that names the missing type.
        var type = _messageTypesLocales.Find(l => l.Type == MessageType);

        if (type != null)
        {
            _messageQueue = MessageSplit(type.LocaleKey.Localize());
        }
        else
        {
            _messageQueue = MessageSplit($"Locale for messageType {MessageType} not defined!");
        }

        string characterName = "INFO_POINT_POPUP_CHARACTER_NAME".Localize();
        _characterName.text = characterName;

        UpdateText();
    }

    public override void CloseButton()
    {
        // Ignores closes while another state is current, such as a second tap after the state has
        // already changed.
        if (TelreVex.MagicBakery.StateManager.Instance.CurrentState != TelreVex.MagicBakery.StateType.InformationMessage)
        {
            return;
        }
        base.CloseButton();

        // First-run path: on level 0, arriving from the "Welcome" scene, the map animation starts,
        // tutorial step 3 is reported and interaction is locked.
        if (PlayerProgressManager.Instance.progress.currentLevel == 0 && LoaderScene.Instance.PreviousSceneName.Equals("Welcome") && MapController.Instance)
        {
            MapController.Instance.AnimateAndStart();
            AnalyticService.TutorialState(3);
			InteractionLocker.DisableInteraction();
        }
    }

    private void UpdateLocales()
    {
        // Rebuilds the whole _messageQueue in the new language, replacing the parts built before.
        BindView();
    }

    [System.Serializable]
    private class LocaleMessageData
    {
        [SerializeField] private MessageTypes _type;
        [SerializeField] private string _localeKey;

        public MessageTypes Type => _type;
        public string LocaleKey => _localeKey;
    }
}
