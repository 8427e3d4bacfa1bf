/*
 * Field-less Game-context Entitas component, so only its presence on an entity matters.
 */
using Entitas.CodeGeneration.Attributes;

[GameAttribute]
public class GoalComponent : Entitas.IComponent {
}
