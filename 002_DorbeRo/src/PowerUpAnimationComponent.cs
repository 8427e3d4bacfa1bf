/*
 * Game-context component storing a Combination with head and touch flags.
 */
using Entitas;

using Match2.Services;

[Game]
public class PowerUpAnimationComponent : IComponent 
{
    public Combination Combination;
    public bool IsHead;
    public bool IsTouch;
}
