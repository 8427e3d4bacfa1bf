// Stand-in for Entitas (ECS library): marker interface of every component.
namespace Entitas {

    public interface IComponent {
    }
}
