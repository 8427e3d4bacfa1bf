// Stand-in for Entitas (ECS library): a lookup of entities by a component value, registered on a context by name.
namespace Entitas {

    public interface IEntityIndex {
        string name { get; }
    }
}
