// Stand-in for Entitas (ECS library): which group changes a collector listens to.
namespace Entitas {

    public enum GroupEvent : byte {
        Added,
        Removed,
        AddedOrRemoved
    }
}
