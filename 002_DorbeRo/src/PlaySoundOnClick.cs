/*
 * Plays a click sound whenever the pointer is pressed on the object this component sits on. The
 * serialized _clickSound choice selects one of five sound ids from SoundConstants. The id is
 * passed to the SoundManager singleton, which plays it only if sound is enabled in the player's
 * settings.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlaySoundOnClick : MonoBehaviour, IPointerDownHandler
{
    public enum ClickSounds
    {
        Close,
        ActionButton,
        GuiButton,
        SfxButton,
        SettingsButton
    }

    [SerializeField] private ClickSounds _clickSound;

    public void OnPointerDown(PointerEventData eventData)
    {
        // This runs on pointer down rather than on release, so the sound plays as soon as the
        // press starts. An enum value with no case here plays nothing.
        switch (_clickSound)
        {
            case ClickSounds.ActionButton:
                SoundManager.Instance.PlaySfxSound(SoundConstants.ACTION_BUTTON_CLICK);
                break;
            case ClickSounds.Close:
                SoundManager.Instance.PlaySfxSound(SoundConstants.CLOSE_BUTTON_CLICK);
                break;
            case ClickSounds.GuiButton:
                SoundManager.Instance.PlaySfxSound(SoundConstants.GUI_BUTTON_CLICK);
                break;
            case ClickSounds.SfxButton:
                SoundManager.Instance.PlaySfxSound(SoundConstants.SFX_BUTTON_CLICK);
                break;
            case ClickSounds.SettingsButton:
                SoundManager.Instance.PlaySfxSound(SoundConstants.SETTING_BUTTON_CLICK);
                break;
        }
    }
}
