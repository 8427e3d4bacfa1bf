// Stand-in for Entitas (ECS library): gathers the entities that changed in some groups until cleared.
using System.Collections.Generic;

namespace Entitas {

    public interface ICollector<TEntity> where TEntity : class, IEntity {

        HashSet<TEntity> collectedEntities { get; }
        int count { get; }

        void Deactivate();
        void ClearCollectedEntities();
    }
}
