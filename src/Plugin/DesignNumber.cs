using EQlib;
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

        /// <summary>
        /// The timestep the value was last set for.
        /// </summary>
        public int Timestep { get; set; }
    }
}
