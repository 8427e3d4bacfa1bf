/*
 * Component storing which TypeCollision value applies to an entity's collision animation.
 */
using Entitas;

public sealed class CollisionAnimationComponent : IComponent
{
    public TypeCollision TypeCollision;
}
