/*
 * Game-context Entitas component that holds a single GameEntity reference in Value.
 */
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[GameAttribute]
public class ParentComponent : Entitas.IComponent {
    public GameEntity Value;
}
