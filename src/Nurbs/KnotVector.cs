using System.Collections.Generic;
using System.Linq;

namespace EQlib.Nurbs;

/// <summary>
/// Knots of one direction of a NURBS, with the end knots that Rhino leaves out added, so that span
/// i runs from knot i to knot i + 1 and carries the basis functions (control points) i - degree to
/// i.
/// </summary>
public class KnotVector
{
    private readonly double[] _knots;

    private KnotVector(int degree, double[] knots)
    {
        Degree = degree;
        _knots = knots;
    }

    /// <summary>
    /// From Rhino's knot list of a curve or surface, which holds count + degree - 1 knots.
    /// </summary>
    public static KnotVector Create(int degree, IEnumerable<double> knots)
    {
        var list = knots.ToList();
        list.Insert(0, list[0]);
        list.Add(list[list.Count - 1]);
        return new KnotVector(degree, list.ToArray());
    }

    public int Degree { get; }

    /// <summary>
    /// Number of knots, end knots included: number of control points + degree + 1.
    /// </summary>
    public int Count => _knots.Length;

    public double this[int index] => _knots[index];

    /// <summary>
    /// The spans of the domain with a nonzero length, as (index, start, end).
    /// </summary>
    public IEnumerable<(int Index, double Start, double End)> Spans()
    {
        for (int i = Degree; i < Count - Degree - 1; i++)
        {
            if (_knots[i + 1] > _knots[i])
                yield return (i, _knots[i], _knots[i + 1]);
        }
    }

    /// <summary>
    /// The span that holds t; at a knot the span above it, but the last span at the domain's end.
    /// </summary>
    public int UpperSpan(double t)
    {
        int span = Degree;
        while (span < Count - Degree - 2 && _knots[span + 1] <= t)
            span++;
        return span;
    }
}
