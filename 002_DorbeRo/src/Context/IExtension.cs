/*
 * An extension acts on a context either directly or step by step through an IEnumerable.
 */
using System.Collections;

namespace Context
{
    public interface IExtension
    {
        void Extend(IContext context);
    }

    public interface IAsyncExtension
    {
        IEnumerable AsyncExtend(IContext context);
    }
}
