/*
 * Game-context Entitas component that holds two integer fields, X and Y.
 */
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[GameAttribute]
public class Size : Entitas.IComponent {
    public int X;
    public int Y;
}
