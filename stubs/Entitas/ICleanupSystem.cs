// Stand-in for Entitas (ECS library): a system run after Execute by Systems.Cleanup.
namespace Entitas {

    public interface ICleanupSystem : ISystem {
        void Cleanup();
    }
}
