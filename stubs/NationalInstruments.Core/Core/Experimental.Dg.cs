// Stands in for the host: marks a type as experimental (the editor may hide it from users).
using System;

namespace NationalInstruments.Core
{
    /// <summary>The marked type is experimental.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct, Inherited = false)]
    public sealed class ExperimentalAttribute : Attribute
    {
    }
}
