// Stand-in for Entitas (ECS library): the single-entity lookup on a plain collection of entities.
using System.Collections.Generic;

namespace Entitas {

    public static class CollectionExtension {

        /// <summary>
        /// The one entity of the collection; any other count is an error.
        /// </summary>
        public static TEntity SingleEntity<TEntity>(this ICollection<TEntity> collection) where TEntity : IEntity {
            if (collection.Count != 1) {
                throw new EntitasException("The collection holds " + collection.Count + " entities, not one.", null);
            }
            foreach (var entity in collection) {
                return entity;
            }
            return default(TEntity);
        }
    }
}
