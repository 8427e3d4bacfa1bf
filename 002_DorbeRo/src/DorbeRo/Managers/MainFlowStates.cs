/*
 * Lists flow states with explicit, contiguous values 0 to 16; Initialize is 0 and therefore the
 * default value of the type.
 */
namespace DorbeRo.Managers {
    public enum MainFlowStates {
        Initialize = 0,

        CheckUserIdentity = 1,

        LoadMap = 2,
        Initialized = 3,

        FirstStart = 4,

        DefaultStart = 5,

        CheckAvailableEpisode        = 6,
        GenerateMapOverlays          = 7,
        CheckAvailableBooster        = 8,
        UpdateInfoPointsAvailability = 9,
        DispatchAccumulatedPostcards = 10,
        CheckTutorials               = 11,

        HierarchyPopUpsOpen = 12,

        Idle = 13,

        Dispose   = 14,
        UnloadMap = 15,
        Disposed  = 16
    }
}
