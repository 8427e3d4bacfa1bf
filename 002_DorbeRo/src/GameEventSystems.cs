/// <summary>
/// Groups the two event systems, so EntitiAtGameBoard notifications run before ItemPosition ones
/// each frame.
/// </summary>
public sealed class GameEventSystems : Feature {

    public GameEventSystems(Contexts contexts) {
        Add(new EntitiAtGameBoardEventSystem(contexts));
        Add(new ItemPositionEventSystem(contexts));
    }
}
