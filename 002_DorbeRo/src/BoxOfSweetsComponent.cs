/*
 * Two game-context Entitas components: one lists child entities, the other holds a list of colors
 * and a single destroy-item color.
 */
using System.Collections.Generic;

using Entitas;

using Match2.Data;

[Game]
public class ChildsComponent : IComponent
{
    public List<GameEntity> Childs;
}

[Game]
public class BoxOfSweetsComponent : IComponent
{
    public List<ElementColors> ContainColors;
    public ElementColors DestroyItemColor;

}
