/*
 * Shows a level-complete window with music faded out, restoring it when disabled; a tap skips the
 * field's finalize step.
 */
using TelreVex.MagicBakery;
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelCompletePopup : BehaviourPopUp, IPointerClickHandler
{
    private float _previousTapTime;
    private float _doubleTapTiem = 0.3f;

    public override void Show()
    {
        SoundManager.Instance.FadeMusic(false);
        EnabledPopUp();
        base.Show();
    }

    protected override void DisabledPopUp()
    {
        SoundManager.Instance.FadeMusic(true);
        base.DisabledPopUp();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        FindObjectOfType<FieldController>().SkipFinalize();
        // Calls the base DisabledPopUp directly, skipping this class's music fade-in.
        base.DisabledPopUp();
    }
}
