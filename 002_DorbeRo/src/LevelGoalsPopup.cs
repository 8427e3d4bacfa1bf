/*
 * Shows the level's goals with their icons and counts for three seconds, then hides itself with
 * the close sound and returns the state machine to none when disabled.
 */
using System.Collections;
using System.Collections.Generic;
using ExtensionMethods;
using TelreVex.MagicBakery;
using Localization;
using UnityEngine;

public class LevelGoalsPopup : BehaviourPopUp
{
    [SerializeField] public List<TopPanelUI.Goal> _goals;    
    [SerializeField] private RectTransform _moveBack;
    [SerializeField] private TMPro.TextMeshProUGUI _goalsLabel;

    public override void Show()
    {
        // The open-sound flag is cleared before base.Show, and the sound is played 0.1 s later by
        // PlayOpenSoundDelayed.
        NeedPlayOpenSound = false;
        base.Show();

        EnabledPopUp();

        StartFillGoals();
        UpdateLocales();
        StartCoroutine(PlayOpenSoundDelayed());
        StartCoroutine(ShowDelay());
    }

    private IEnumerator PlayOpenSoundDelayed()
    {
        yield return new WaitForSeconds(0.1f);
        PlayOpenSound();
    }

    private IEnumerator ShowDelay()
    {
        yield return new WaitForSeconds(3);
        NeedPlayCloseSound = true;
        Hide();
    }

    protected override void DisabledPopUp()
    {
        base.DisabledPopUp();
        StateManager.Instance.ChangeState(StateType.none);
    }

    private void UpdateLocales()
    {
        _goalsLabel.text = "Goals".Localize();
    }

    private void OnEnable()
    {
        LocaleManager.Instance.OnLocaleChangedEvent += UpdateLocales;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        LocaleManager.Instance.OnLocaleChangedEvent -= UpdateLocales;
    }

    private void StartFillGoals()
    {
        // Walks the UI slots, not the goals: with 4 slots and 2 goals, slots 0 and 1 get the goal,
        // count and icon, and slots 2 and 3 are hidden; goals beyond the slot count are not shown.
        for (int i = 0; i < _goals.Count; i++)
        {
            if (i >= MatchManager.Instance.goals.Count)
            {
                _goals[i].parentObject.SetActive(false);
                continue;
            }

            _goals[i].goalLevel         = MatchManager.Instance.goals[i];
            _goals[i].parentObject.SetActive(true);
            _goals[i].count.text        = MatchManager.Instance.goals[i].count.ToString();
            var sprite                  = GameManager.Instance.GetGoalsIcon(MatchManager.Instance.goals[i]);
            _goals[i].item.sprite       = sprite;
            // Color and shadow are reset on every filled slot each time the goals are filled.
            _goals[i].item.color        = Color.white;
            _goals[i].shadow.gameObject.SetActive(false);
        }
    }
}
