/*
 * Game-context component attaching one ElementColors value to an entity.
 */
using Entitas;
using Match2.Data;

[Game]
public class ElementColorComponent : IComponent
{
    public ElementColors Value;
}
