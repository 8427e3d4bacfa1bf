/// <summary>
/// Finds game entities by position through named entity indexes on the game context:
/// "ItemLocalPosition" returns the set of entities sharing a Vector2, and the primary
/// "ItemPosition" index returns the single entity at a Vector2Int cell.
/// </summary>
public static class ContextsExtensions {
    public static System.Collections.Generic.HashSet<GameEntity> GetEntitiesWithItemLocalPosition(this GameContext context, UnityEngine.Vector2 Value) {
        return ((Entitas.EntityIndex<GameEntity, UnityEngine.Vector2>)(object)context.GetEntityIndex("ItemLocalPosition")).GetEntities(Value);
    }
    public static GameEntity GetEntityWithItemPosition(this GameContext context, UnityEngine.Vector2Int Value) {
        return ((Entitas.PrimaryEntityIndex<GameEntity, UnityEngine.Vector2Int>)(object)context.GetEntityIndex("ItemPosition")).GetEntity(Value);
    }
}
