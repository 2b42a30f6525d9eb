using System;

namespace Plugin.Sdk.Attributes
{
    /// <summary>
    /// Marks a class that the entry point creates once, as soon as the container is built.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PrecreationAttribute : Attribute
    {
    }
}
