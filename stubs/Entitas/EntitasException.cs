// Stand-in for Entitas (ECS library): the error raised when the library is misused.
using System;

namespace Entitas {

    public class EntitasException : Exception {

        public EntitasException(string message, string hint)
            : base(hint != null ? message + "\n" + hint : message) {
        }
    }
}
