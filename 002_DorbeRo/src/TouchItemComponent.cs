/*
 * Game-context component with a flag recording whether the item was clicked.
 */
using Entitas;

[Game]
public class TouchItemComponent : IComponent
{
    public bool IsClicked;
}
