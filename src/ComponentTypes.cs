using System;

namespace EQlib
{
    /// <summary>
    /// The kind of component a ComponentID names. IsConstant lies outside All and marks ids that
    /// were made from a Guid rather than from geometry.
    /// </summary>
    [Flags]
    public enum ComponentTypes : uint
    {
        None = 0,
        Element = 1,
        Member = 2,
        All = 0xFFFF,
        IsConstant = 0x10000,
    }
}
