// Stand-in for Entitas (ECS library): the entity interface and its event signatures.
namespace Entitas {

    public delegate void EntityComponentChanged(IEntity entity, int index, IComponent component);
    public delegate void EntityComponentReplaced(IEntity entity, int index, IComponent previousComponent, IComponent newComponent);
    public delegate void EntityEvent(IEntity entity);

    public interface IEntity {

        bool isEnabled { get; }

        IComponent GetComponent(int index);
        bool HasComponents(int[] indices);
        bool HasAnyComponent(int[] indices);
        void Retain(object owner);
        void Release(object owner);
        void RemoveAllComponents();
    }
}
