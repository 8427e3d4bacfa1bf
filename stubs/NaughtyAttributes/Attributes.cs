// Stand-in for NaughtyAttributes (inspector attributes for the Unity editor): the markers the game puts on its fields; they change nothing at run time.
using System;

namespace NaughtyAttributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
    public class BoxGroupAttribute : Attribute
    {
        public string Name { get; }
        public BoxGroupAttribute(string name = "") { Name = name; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class RequiredAttribute : Attribute
    {
        public string Message { get; }
        public RequiredAttribute(string message = null) { Message = message; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class MinValueAttribute : Attribute
    {
        public float MinValue { get; }
        public MinValueAttribute(float minValue) { MinValue = minValue; }
        public MinValueAttribute(int minValue) { MinValue = minValue; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class ShowAssetPreviewAttribute : Attribute
    {
        public int Width { get; }
        public int Height { get; }
        public ShowAssetPreviewAttribute(int width = 64, int height = 64) { Width = width; Height = height; }
    }
}
