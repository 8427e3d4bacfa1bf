/*
 * Flag component with no data; its presence on an entity is the whole signal.
 */
using Entitas;

public sealed class ForceDestroyComponent : IComponent { }
