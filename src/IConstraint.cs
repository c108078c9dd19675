using System.Collections.Generic;

namespace EQlib
{
    /// <summary>
    /// Equations g over parameters, with their gradients dg and Hessians hm.
    /// </summary>
    public interface IConstraint
    {
        List<Equation> Equations { get; }
        List<Parameter> Parameters { get; }
        bool IsActive { get; }
        int NbEquations { get; }
        int NbParameters { get; }

        void Compute(ref RefVector g, ref RefMatrix dg, ref RefMatrix hm, Request request);
    }

    /// <summary>One equation of a constraint.</summary>
    public class Equation
    {
    }

    /// <summary>One parameter of a constraint.</summary>
    public class Parameter
    {
    }
}
