/*
 * Declares the Entitas context attribute named Input and a field-less marker component.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

public sealed class InputAttribute : ContextAttribute {
    public InputAttribute() : base("Input"){
    }
}

public sealed class DestroyComponent : IComponent { }
