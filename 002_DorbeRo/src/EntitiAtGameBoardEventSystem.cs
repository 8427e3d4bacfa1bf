/*
 * Notifies an entity's own listeners when it gains an EntitiAtGameBoard component, passing its
 * Item and Cell. The collector gathers entities on Added, Filter drops those that have since lost
 * the component or have no listener list, and Execute calls every listener.
 */
using System.Collections.Generic;
using Entitas;

public sealed class EntitiAtGameBoardEventSystem : ReactiveSystem<GameEntity> {

    readonly List<IEntitiAtGameBoardListener> _listenerBuffer;

    public EntitiAtGameBoardEventSystem(Contexts contexts) : base(contexts.game) {
        _listenerBuffer = new List<IEntitiAtGameBoardListener>();
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.EntitiAtGameBoard.Added());
    }

    protected override bool Filter(GameEntity entity) {
        return entity.hasEntitiAtGameBoard && entity.hasEntitiAtGameBoardListener;
    }

    protected override void Execute(List<GameEntity> entities) {
        foreach (var e in entities) {
            var component = e.entitiAtGameBoard;
            // Iterating a copy lets a listener change the entity's list during its callback
            // without breaking enumeration; the buffer is reused to avoid allocations.
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.entitiAtGameBoardListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnEntitiAtGameBoard(e, component.Item, component.Cell);
            }
        }
    }
}
