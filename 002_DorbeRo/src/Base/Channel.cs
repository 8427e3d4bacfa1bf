/*
 * Channel names; members take implicit values 0 to 10 in order, so reordering changes them.
 */
namespace Base
{
    public enum Channel
    {
        Test,
        Core,
        Exceptions,
        Log,
        Error,
        Start,
        State,
        UI,
        Audio,
        Localization,
        Initialization
    }
}
