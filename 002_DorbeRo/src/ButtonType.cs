/// <summary>
/// Button kinds, with None = 0 so an unset value matches no button.
/// </summary>
public enum ButtonType
{
    None = 0,
    Stop = 1,
    Claim = 2,
    Continue = 3
}
