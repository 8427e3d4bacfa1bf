/*
 * Entitas component holding an integer count of additional moves for an entity.
 */
using Entitas;

public sealed class AdditionalMovesComponent : IComponent
{
    public int MovesCount;
}
