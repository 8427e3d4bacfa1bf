// Stand-in for Entitas (ECS library): marks a Contexts method run right after the contexts are made.
using System;

namespace Entitas.CodeGeneration.Attributes {

    [AttributeUsage(AttributeTargets.Method)]
    public class PostConstructorAttribute : Attribute {
    }
}
