/*
 * Lists tutorial identifiers 0 to 5; lower-case none is 0, the default.
 */
namespace DorbeRo.Managers {
    public enum TutorialIDS {
        none        = 0,
        StarChest   = 1,
        StarChestOpen = 2,
        Powerups    = 3,
        Postcard    = 4,
        Team        = 5
    }
}
