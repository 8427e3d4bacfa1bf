/// <summary>
/// Which layer a shake applies to: back field, game field or UI.
/// </summary>
public enum ShakeElementTypes
{
    BackField,
    GameField,
    UI
}
