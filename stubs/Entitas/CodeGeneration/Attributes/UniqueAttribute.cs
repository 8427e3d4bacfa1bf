// Stand-in for Entitas (ECS library): marks a component that at most one entity of its context holds.
using System;

namespace Entitas.CodeGeneration.Attributes {

    [AttributeUsage(AttributeTargets.Class)]
    public class UniqueAttribute : Attribute {
    }
}
