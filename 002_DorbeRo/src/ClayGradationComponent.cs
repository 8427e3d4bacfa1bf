/*
 * Game-context component carrying one boolean flag, ReplaceGradationByCube, on an entity.
 */
using Entitas;

[Game]
public class ClayGradationComponent : IComponent
{
    public bool ReplaceGradationByCube;
}
