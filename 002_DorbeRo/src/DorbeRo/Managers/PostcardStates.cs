/*
 * Lists three postcard states numbered 0 to 2; Closed is the default value.
 */
namespace DorbeRo.Managers {
    public enum PostcardStates {
        Closed = 0,
        Opened = 1,
        Passed = 2
    }
}
