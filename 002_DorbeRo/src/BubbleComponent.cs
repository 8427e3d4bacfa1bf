/*
 * Game-context Entitas component that carries a single two-dimensional Unity position vector.
 */
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[GameAttribute]
public class BubbleComponent : Entitas.IComponent {
    public Vector2 position;
}
