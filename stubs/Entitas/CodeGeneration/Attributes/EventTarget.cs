// Stand-in for Entitas (ECS library): whom an [Event] notifies: listeners on any entity, or on the changed entity itself.
namespace Entitas.CodeGeneration.Attributes {

    public enum EventTarget {
        Any,
        Self
    }
}
