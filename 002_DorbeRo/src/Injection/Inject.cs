using System;

namespace Injection
{
    /// <summary>
    /// Marks a field, property or constructor that the injector fills from its mappings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Constructor)]
    public class Inject : Attribute
    {
    }
}
