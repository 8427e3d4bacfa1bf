/*
 * Game-context component with one IsActive flag marking an entity.
 */
using Entitas;
using Match2.Data;
using Match2.Views;

[Game]
public class PowerUpComponent : IComponent
{
    public bool IsActive;
}
