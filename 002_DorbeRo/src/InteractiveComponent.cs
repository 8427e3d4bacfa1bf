/*
 * Flag component without data; an entity either has it or does not.
 */
using Entitas;

public sealed class InteractiveComponent : IComponent { }
