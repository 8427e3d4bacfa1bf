/*
 * Game-context Entitas component that stores a single resource identifier string.
 */
using Entitas.CodeGeneration.Attributes;

[GameAttribute]
public class AssetComponent : Entitas.IComponent {
    public string ResourceId;
}
