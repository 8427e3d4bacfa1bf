/*
 * Field-less unique Input-context component, at most one per context, plus TouchInfo, a plain data
 * class that is not a component.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Unique, Input]
public class TouchBeganComponent : IComponent {
}

public class TouchInfo {
    public string TypeMatch;
    public string NameMatch;
    public Vector2 positionInput;
    public string time;
}
