/*
 * Calls an entity's own listeners with its new Value whenever an ItemPosition component is added
 * or replaced. Filter skips entities that have since lost the position or have no listener list.
 */
using System.Collections.Generic;
using Entitas;

public sealed class ItemPositionEventSystem : ReactiveSystem<GameEntity> {

    readonly List<IItemPositionListener> _listenerBuffer;

    public ItemPositionEventSystem(Contexts contexts) : base(contexts.game) {
        _listenerBuffer = new List<IItemPositionListener>();
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.ItemPosition.Added());
    }

    protected override bool Filter(GameEntity entity) {
        return entity.hasItemPosition && entity.hasItemPositionListener;
    }

    protected override void Execute(List<GameEntity> entities) {
        foreach (var e in entities) {
            var component = e.itemPosition;
            // Copying into the reused buffer first means a listener can add or remove listeners
            // during OnItemPosition without modifying the enumerated list.
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.itemPositionListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnItemPosition(e, component.Value);
            }
        }
    }
}
