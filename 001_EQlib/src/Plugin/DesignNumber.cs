using EQlib;
using Grasshopper.Kernel.Geometry.Delaunay;
using Rhino.DocObjects.Custom;

namespace EQlib.Plugin
{
    /// <summary>
    /// Wraps a value as a design parameter, with a factory that builds the modifier driving it over
    /// time.
    /// </summary>
    class DesignNumber<T>
    {
        public ParameterModifier<T> Factory;
        public DesignNumber(T value)
        {
            Value = value;
        }

        public T Value { get; set; }
    }
}
