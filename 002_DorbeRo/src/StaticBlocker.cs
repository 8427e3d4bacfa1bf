/*
 * Two game-context components: a static-blocker active flag, and a super-cell flag with a power-up
 * type that anyone can read but only SetPossiblePowerUpType can change.
 */
using Entitas;
using Match2.Data;
using Match2.Views;

[Game]
public class StaticBlockerComponent : IComponent
{
    public bool IsActive;
}

[Game]
public class SuperCellComponent : IComponent
{
    public bool IsActive;
    private PossiblePowerUpTypes _possibleType;

    public PossiblePowerUpTypes PossiblePowerUpType
    {
        get { return _possibleType; }
    }

    public void SetPossiblePowerUpType(PossiblePowerUpTypes value)
    {
        _possibleType = value;
    }
}
