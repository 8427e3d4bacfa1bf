/*
 * Game-context component storing a count and a flag marking whether that count changed.
 */
using Entitas;
using Match2.Data;

[Game] 
public class CageChildGradation : IComponent
{
    public int Count;
    public bool Changed;
}
