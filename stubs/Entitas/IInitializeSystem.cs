// Stand-in for Entitas (ECS library): a system run once by Systems.Initialize.
namespace Entitas {

    public interface IInitializeSystem : ISystem {
        void Initialize();
    }
}
