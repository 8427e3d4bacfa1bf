// Stand-in for Entitas (ECS library): a system run every frame by Systems.Execute.
namespace Entitas {

    public interface IExecuteSystem : ISystem {
        void Execute();
    }
}
