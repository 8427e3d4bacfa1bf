/// <summary>
/// Shop categories. General = 0 is the only member.
/// </summary>
public enum ShopCategory
{
    General = 0
}
