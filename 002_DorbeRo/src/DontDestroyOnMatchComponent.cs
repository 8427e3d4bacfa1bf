/*
 * Game-context component with one IsActive flag on an entity.
 */
using Entitas;

[Game]
public class DontDestroyOnMatchComponent : IComponent
{
    public bool IsActive;
}
