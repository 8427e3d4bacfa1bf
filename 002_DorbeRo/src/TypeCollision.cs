/// <summary>
/// Kinds of collision: none, three power-up types, Ability and Destroy.
/// </summary>
public enum TypeCollision
{
    none,
    LinePowerUp,
    RadialPowerUp,
    ColorPowerUp,
    Ability,
    Destroy
}
