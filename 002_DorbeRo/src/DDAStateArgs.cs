using System;
using System.Runtime.InteropServices;

/// <summary>
/// An event payload with type Event, we don't need specify anything more
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1)]
public struct DDAStateArgs
{
    public DDAStateArgs(Type type)
    {
        // Assigning this first lets the constructor set the auto-property.
        this = new DDAStateArgs();
        Type = type;
    }
    public Type Type { get; private set; }
}
