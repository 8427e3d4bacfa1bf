/*
 * Field-less Entitas marker component that has no context attribute applied to it.
 */
using Entitas.CodeGeneration.Attributes;

public sealed class MovableComponent : Entitas.IComponent { }
