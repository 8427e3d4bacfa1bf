/// <summary>
/// TypeBorder names eight border positions, corners before sides; TypeCell names cell states from
/// none to Destroy.
/// </summary>
public enum TypeBorder
{
    LeftUp,
    RightUp,
    LeftDown,
    Rightdown,
    Left,
    Right,
    Down,
    Up
}

public enum TypeCell
{
    none,
    empty,
    busy,
    fly,
    notMovable,
    Destroy
}
