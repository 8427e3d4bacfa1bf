// Stand-in for Entitas (ECS library): an execute system driven by a collector, which Systems can switch off.
namespace Entitas {

    public interface IReactiveSystem : IExecuteSystem {
        void Deactivate();
    }
}
