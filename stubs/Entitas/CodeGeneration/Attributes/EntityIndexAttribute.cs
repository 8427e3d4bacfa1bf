// Stand-in for Entitas (ECS library): marks a component field as the key of an index of entities.
using System;

namespace Entitas.CodeGeneration.Attributes {

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class EntityIndexAttribute : Attribute {
    }
}
