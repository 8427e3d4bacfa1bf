/*
 * Game-context Entitas component that stores a single integer Index value.
 */
using Entitas.CodeGeneration.Attributes;

[GameAttribute]
public class WallComponent : Entitas.IComponent {
    public int Index;
}
