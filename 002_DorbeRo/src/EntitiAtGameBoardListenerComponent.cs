/*
 * Stores each entity's list of listeners for EntitiAtGameBoard events.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;

[DontGenerate(false)]
public sealed class EntitiAtGameBoardListenerComponent : IComponent {

    public List<IEntitiAtGameBoardListener> value;
}
