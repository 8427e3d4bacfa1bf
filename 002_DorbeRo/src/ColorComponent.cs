/*
 * Game-context component holding an element color and a power-up type that anyone can read but
 * only SetPossiblePowerUpType can change.
 */
using Entitas;
using Match2.Data;
using Match2.Views;

[Game]
public class ColorComponent : IComponent
{
    public ElementColors Value;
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
