namespace Match2
{
    /// <summary>
    /// Log channels of the match-2 board, as MVC.Log takes them.
    /// </summary>
    public enum Channel
    {
        Info,
        Warning,
        Error,
        Exceptions,
        Match,
        InputMatch,
        InputSystem,
        MechanicsSystem,
        PowerUpSystem,
        Prefab,
        Sound,
        Sprite,
        Match2Services
    }
}
