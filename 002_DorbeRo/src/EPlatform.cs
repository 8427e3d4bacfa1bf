/// <summary>
/// Target platforms. ALL = 3 equals ANDROID | IOS (1 | 2) bitwise, even without [Flags].
/// </summary>
public enum EPlatform
{
    ANDROID = 1,
    IOS = 2,
    ALL = 3
}
