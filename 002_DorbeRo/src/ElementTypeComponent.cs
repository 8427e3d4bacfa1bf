/*
 * Game-context component attaching one ElementTypes value to an entity.
 */
using Entitas;
using Match2.Data;

[Game]
public class ElementTypeComponent : IComponent
{
    public ElementTypes Value;
}
