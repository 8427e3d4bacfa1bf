/*
 * Game-context Entitas component with one boolean IsActive flag, shaped like BombComponent.
 */
using Entitas.CodeGeneration.Attributes;

[GameAttribute]
public class CageComponent : Entitas.IComponent {
    public bool IsActive;
}
