/*
 * Per-constraint index record whose ParameterIndices array lists the variables first and the
 * constants after. With 5 indices and NbVariables 2, VariableIndices spans 2 entries and
 * ConstantIndices spans 3. Both spans view the same array, so writes through them change it.
 */
using System;
using Index = System.Int32;

namespace EQlib;

internal readonly struct ConstraintIndices
{
    public ConstraintIndices(IConstraint constraint, Index[] equationIndices, Index[] parameterIndices, int nbVariables)
    {
        Constraint = constraint;
        EquationIndices = equationIndices;
        ParameterIndices = parameterIndices;
        NbVariables = nbVariables;
    }

    public IConstraint Constraint { get; }
    public Index[] EquationIndices { get; }
    public Index[] ParameterIndices { get; }
    public int NbVariables { get; }

    public Span<Index> VariableIndices => ParameterIndices.AsSpan(0, NbVariables);
    public Span<Index> ConstantIndices => ParameterIndices.AsSpan(NbVariables);
}
