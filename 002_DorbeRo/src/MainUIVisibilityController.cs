/*
 * Shows or hides the main UI with animator triggers when the state changes. The UI is visible only
 * in LevelSuccess, noneCloseConflictProgress, RewardsChest or the configured states. IsVisible is
 * static, so all instances share it, and it resets to true on enable.
 */
using System.Linq;
using TelreVex.MagicBakery;
using UnityEngine;

public class MainUIVisibilityController : MonoBehaviour
{
    [SerializeField] private Animator _animator;
    [SerializeField] private StateType[] _animationExcludedStates = {StateType.InformationPoint};
    public static bool IsVisible { get; private set; }

    private void OnEnable()
    {
        IsVisible = true;
        StateController.OnStateChanged += OnStateChanged;
    }

    private void OnDisable()
    {
        StateController.OnStateChanged -= OnStateChanged;
    }

    private void OnStateChanged(StateType state)
    {
        var newIsVisible = state == StateType.LevelSuccess
                           || state == StateType.noneCloseConflictProgress
                           || state == StateType.RewardsChest
                           || _animationExcludedStates.Contains(state);

        // A trigger fires only when visibility flips; two visible states in a row send no second
        // trigger.
        if (IsVisible == newIsVisible) return;

        IsVisible = newIsVisible;
        _animator.SetTrigger(IsVisible ? "UI_in" : "UI_out");
    }
}
