/*
 * Three character actions; Set is zero and the default.
 */
namespace Casino.Managers
{
    public enum CharacterActionType
    {
        Set,
        Add,
        Exit
    }
}
