/*
 * Game-context component that attaches one Element value to an entity.
 */
using Entitas;
using Match2.Data;

[Game]
public class ChildComponent : IComponent
{
    public Element Value;
}
