/*
 * Unique component whose flag marks whether a power-up animation is running.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Unique]
public class GameBoardStateComponent : IComponent
{
    public bool IsPowerUpAnimation;
}
