/*
 * Runs input in order: emit the touch point, map it to a board cell, then act on the entity there.
 */
using Match2.Services;

namespace Match2.System
{
    public class InputSystemsContexts : Feature
    {
        public InputSystemsContexts(Contexts contexts, ServicesContext services) : base("Input Systems")
        {
            Add(new EmitTouchSystem(contexts, services));
            Add(new InputGameFieldSystem(contexts));
            Add(new InputItemSystem(contexts, services));
        }

    }
}
