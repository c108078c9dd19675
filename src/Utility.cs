using System;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace EQlib
{
    public static class Utility
    {
        public static void AssertTrue(bool condition)
        {
            if (!condition)
                throw new Exception("Assertion failed");
        }

        /// <summary>
        /// One id for the same geometry, so elements built from it share its entity.
        /// </summary>
        public static ComponentID ID<T>(GH_GeometricGoo<T> goo) where T : GeometryBase
        {
            return ComponentID.Create(ComponentTypes.None, goo.Value, 0);
        }
    }
}
