/*
 * Game-context component storing an integer RemainingCount on an entity.
 */
using Entitas;
using Match2.Data;

[Game]
public class GradationComponent : IComponent {
    public int RemainingCount;
}
