/*
 * Game-context Entitas component that carries a single boolean IsActive flag.
 */
using Entitas.CodeGeneration.Attributes;

[GameAttribute]
public class BombComponent : Entitas.IComponent {
    public bool IsActive;
}
