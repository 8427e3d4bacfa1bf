// Stand-in for Entitas.Unity (ECS library): EntityLink, a component that ties a GameObject to the entity it shows.
using UnityEngine;

namespace Entitas.Unity {

    public class EntityLink : MonoBehaviour {

        public IEntity entity { get; private set; }
        public IContext context { get; private set; }

        /// <summary>
        /// The link owns the entity while it holds it, so the context does not reuse it.
        /// </summary>
        public void Link(IEntity entity, IContext context) {
            if (this.entity != null)
                throw new EntitasException("EntityLink is already linked to " + this.entity + "!", "Call Unlink() first.");
            this.entity = entity;
            this.context = context;
            entity.Retain(this);
        }

        public void Unlink() {
            if (entity == null)
                throw new EntitasException("EntityLink is already unlinked!", "Call Link() first.");
            entity.Release(this);
            entity = null;
            context = null;
        }
    }

    public static class EntityLinkExtension {

        public static EntityLink GetEntityLink(this GameObject gameObject) {
            return gameObject.GetComponent<EntityLink>();
        }

        public static EntityLink Link(this GameObject gameObject, IEntity entity, IContext context) {
            var link = gameObject.GetEntityLink();
            if (link == null)
                link = gameObject.AddComponent<EntityLink>();
            link.Link(entity, context);
            return link;
        }

        public static void Unlink(this GameObject gameObject) {
            gameObject.GetEntityLink().Unlink();
        }
    }
}
