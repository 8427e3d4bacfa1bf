/*
 * Keeps a static stack of reusable ICommand instances per concrete type: FromPool pops one if
 * available and otherwise creates a new one, and ToPool returns an instance for later reuse.
 */
using System;
using System.Collections.Generic;

namespace Commands
{
    public class CommandFactory
    {
        private static readonly Dictionary<Type, Stack<ICommand>> _pool = new Dictionary<Type, Stack<ICommand>>();
        internal static ICommand FromPool(Type type)
        {
            Stack<ICommand> stack;
            if (_pool.TryGetValue(type, out stack))
            {
                if (stack.Count > 0)
                {
                    return _pool[type].Pop();
                }
            }

            // With an empty or missing stack a fresh instance is made through Activator, which
            // needs a public parameterless constructor.
            return (ICommand) Activator.CreateInstance(type);
        }
        internal static void ToPool(ICommand value)
        {
            // Keyed by the runtime type, so FromPool hands this instance out again only for that
            // exact type.
            var type = value.GetType();

            Stack<ICommand> stack;
            
            if (!_pool.TryGetValue(type, out stack))
            {
                stack = new Stack<ICommand>();
                _pool.Add(type,stack);
            }
            _pool[type].Push(value);
        }
    }
}
