namespace Events
{
    /// <summary>
    /// The dispatcher of the base Event type, as the context maps it.
    /// </summary>
    public interface IEventDispatcher : IEventDispatcher<Event>
    {
    }
}
