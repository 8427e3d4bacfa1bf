/*
 * Stores each entity's list of listeners for ItemPosition changes.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;

[DontGenerate(false)]
public sealed class ItemPositionListenerComponent : IComponent {

    public List<IItemPositionListener> value;
}
