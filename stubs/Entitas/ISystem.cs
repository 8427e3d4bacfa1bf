// Stand-in for Entitas (ECS library): the base of every system.
namespace Entitas {

    public interface ISystem {
    }
}
