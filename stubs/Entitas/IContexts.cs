// Stand-in for Entitas (ECS library): the set of all contexts a game holds.
namespace Entitas {

    public interface IContexts {
        IContext[] allContexts { get; }
    }
}
