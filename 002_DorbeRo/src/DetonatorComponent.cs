/*
 * Game-context component storing an index, a color and a remaining cube count.
 */
using Entitas;
using Match2.Data;

[Game] 
public class DetonatorComponent : IComponent
{
    public int Index;
    public ElementColors Color;
    public int RemainingCubes;
}
