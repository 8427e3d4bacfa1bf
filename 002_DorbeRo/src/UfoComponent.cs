/*
 * Game-context component with three flags: an interactivity check, a bottom destroy item and an
 * upward-move animation.
 */
using Entitas;

[Game]
public class UfoComponent : IComponent
{
    public bool CheckInteractive;
    public bool HasBottomDestroyItem;
    public bool IsMoveUpAnimation;
}
