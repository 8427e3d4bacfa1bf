// Stand-in for Entitas (ECS library): marks a component whose changes the code generator turns into listener events.
using System;

namespace Entitas.CodeGeneration.Attributes {

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class EventAttribute : Attribute {

        public readonly EventTarget eventTarget;

        public EventAttribute(EventTarget eventTarget) {
            this.eventTarget = eventTarget;
        }
    }
}
