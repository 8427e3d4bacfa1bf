// Stand-in for Entitas (ECS library): marks a component field as the key of a one-entity-per-key index.
using System;

namespace Entitas.CodeGeneration.Attributes {

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class PrimaryEntityIndexAttribute : Attribute {
    }
}
