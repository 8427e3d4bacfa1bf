/*
 * Input-context component holding the integer X and Y coordinates of a touched field.
 */
using Entitas;

[Input]
public class TouchPositionFieldComponent : IComponent
{
    public int X;
    public int Y;
}
