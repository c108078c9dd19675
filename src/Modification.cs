using EQlib.Plugin;

namespace EQlib
{
    /// <summary>
    /// The change a modifier makes to the model at a timestep.
    /// </summary>
    public delegate void Modification(int timestep);

    /// <summary>
    /// Makes the modification of a model.
    /// </summary>
    public delegate Modification Modifier(Model model);

    /// <summary>
    /// Makes the modifier that drives a design number over time.
    /// </summary>
    internal delegate Modifier ParameterModifier<T>(DesignNumber<T> parameter);
}
