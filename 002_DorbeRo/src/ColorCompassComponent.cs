/*
 * Game-context component pairing an active flag with one element color.
 */
using Entitas;
using Match2.Data;
using Match2.Views;
[Game]
public class ColorCompassComponent : IComponent
{
    public bool IsActive;
    public ElementColors Value;
}
