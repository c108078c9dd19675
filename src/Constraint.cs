/*
 * Base for constraints that own their equation and parameter lists; the counts read those lists
 * live, and IsActive can only ever be true.
 */
using System.Collections.Generic;

namespace EQlib;

public abstract class Constraint : IConstraint
{
    public List<Equation> Equations { get; } = new();
    public List<Parameter> Parameters { get; } = new();

    public bool IsActive { get; } = true;

    public int NbEquations => Equations.Count;
    public int NbParameters => Parameters.Count;


    public abstract void Compute(ref RefVector g, ref RefMatrix dg, ref RefMatrix hm, Request request);
}
