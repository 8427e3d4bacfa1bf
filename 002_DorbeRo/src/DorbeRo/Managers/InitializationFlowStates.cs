/*
 * Names the startup stages: engine and asset setup, early and manager init, analytics,
 * localization, session processing, social auto-connect, user creation, and switching to the main
 * state.
 */
namespace DorbeRo.Managers
{
    public enum InitializationFlowStates
    {
        InitEngine,
        PreloadAssets,
        ShowLoading,
        EarlyInit,
        InitAnalytics,
        InitLocalization,
        InitManagers,
        ProcessLastSession,
        ReportLoadingAnalytics,
        AutoConnectSocial,
        CreateUser,
        TryGetEventsActivity,
        PreloadMatch2,
        AddDefaultCoins,
        SendRetentionDayAnalytics,
        ChangeStateToMain,
        SendLoadingStageAnalytics
    }
}
