/*
 * Game flow steps in declared order, from Initialize through Idle to Disposed.
 */
namespace DorbeRo.Managers
{
    public enum GameFlowStates
    {
        Initialize,
        Initialized,
        ValidateQuickTip,
        HideLoading,
        ShowGoals,
        Idle,
        Dispose,
        Disposed
    }
}
