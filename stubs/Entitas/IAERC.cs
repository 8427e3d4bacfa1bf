// Stand-in for Entitas (ECS library): reference counting of an entity's owners.
namespace Entitas {

    public interface IAERC {
        int retainCount { get; }
        void Retain(object owner);
        void Release(object owner);
    }
}
