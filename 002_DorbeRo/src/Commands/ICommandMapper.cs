/*
 * Maps command types, either by Type or generically, optionally as oneTime. A separate interface
 * removes a mapped Type.
 */
using System;

namespace Commands
{
    public interface ICommandMapper
    {
        void Add(Type commandType, bool oneTime = false);
        void Add<T>(bool oneTime = false) where T : ICommand;
    }

    public interface ICommandMapperRemove
    {
        void Remove(Type commandType);
    }
}
