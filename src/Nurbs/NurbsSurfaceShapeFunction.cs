using System;

namespace EQlib.Nurbs;

/// <summary>
/// The nonzero basis functions of a NURBS surface and their derivatives at a point: a row per
/// derivative, in the order N, N_u, N_v, N_uu, N_uv, N_vv and so on up to the order, and a column
/// per nonzero control point, u-major as NurbsUtility.NonzeroNodes gives the nodes.
/// </summary>
public class NurbsSurfaceShapeFunction
{
    private readonly MatrixX _values;

    private NurbsSurfaceShapeFunction(int degreeU, int degreeV, int order)
    {
        DegreeU = degreeU;
        DegreeV = degreeV;
        Order = order;
        _values = new MatrixX((order + 1) * (order + 2) / 2, (degreeU + 1) * (degreeV + 1));
    }

    public static NurbsSurfaceShapeFunction Create(int degreeU, int degreeV, int order) =>
        new NurbsSurfaceShapeFunction(degreeU, degreeV, order);

    public int DegreeU { get; }

    public int DegreeV { get; }

    public int Order { get; }

    public void Compute(KnotVector knotsU, KnotVector knotsV, double u, double v) =>
        Compute(knotsU, knotsV, u, v, null);

    /// <summary>
    /// Rational form: weight(i, j) is the weight of control point (i, j), e.g.
    /// surface.Points.GetWeight.
    /// </summary>
    public void Compute(KnotVector knotsU, KnotVector knotsV, double u, double v, Func<int, int, double>? weight)
    {
        int spanU = knotsU.UpperSpan(u);
        int spanV = knotsV.UpperSpan(v);
        var basisU = new double[Order + 1][];
        var basisV = new double[Order + 1][];
        for (int k = 0; k <= Order; k++)
        {
            basisU[k] = Basis(knotsU, spanU, u, k);
            basisV[k] = Basis(knotsV, spanV, v, k);
        }

        var weights = new double[_values.Cols];
        for (int i = 0; i <= DegreeU; i++)
        {
            for (int j = 0; j <= DegreeV; j++)
                weights[i * (DegreeV + 1) + j] = weight?.Invoke(spanU - DegreeU + i, spanV - DegreeV + j) ?? 1.0;
        }

        // Weighted derivatives A of the numerators, and in sums those of their sum W.
        var sums = new double[_values.Rows];
        for (int row = 0; row < _values.Rows; row++)
        {
            var (k, l) = Derivative(row);
            for (int col = 0; col < _values.Cols; col++)
            {
                _values[row, col] = basisU[k][col / (DegreeV + 1)] * basisV[l][col % (DegreeV + 1)] * weights[col];
                sums[row] += _values[row, col];
            }
        }

        if (weight == null)
            return;

        // From A = W R by Leibniz' rule: R_kl = (A_kl - sum over (i, j) != (0, 0) of
        // C(k, i) C(l, j) W_ij R_(k-i)(l-j)) / W, row by row, lower derivatives first.
        for (int row = 0; row < _values.Rows; row++)
        {
            var (k, l) = Derivative(row);
            for (int i = 0; i <= k; i++)
            {
                for (int j = 0; j <= l; j++)
                {
                    if (i + j == 0)
                        continue;
                    double factor = Binomial(k, i) * Binomial(l, j) * sums[Row(i, j)];
                    for (int col = 0; col < _values.Cols; col++)
                        _values[row, col] -= factor * _values[Row(k - i, l - j), col];
                }
            }
            for (int col = 0; col < _values.Cols; col++)
                _values[row, col] /= sums[0];
        }
    }

    public MatrixX DuplicateValues() => _values.Duplicate();

    /// <summary>
    /// Row of the derivative of order k in u and l in v.
    /// </summary>
    private static int Row(int k, int l) => (k + l) * (k + l + 1) / 2 + l;

    private static (int K, int L) Derivative(int row)
    {
        int d = 0;
        while (Row(d + 1, 0) <= row)
            d++;
        int l = row - Row(d, 0);
        return (d - l, l);
    }

    private static double Binomial(int n, int k) => k == 0 ? 1.0 : Binomial(n - 1, k - 1) * n / k;

    /// <summary>
    /// The derivative of the given order of the degree + 1 basis functions that are nonzero on the
    /// span, by the Cox-de Boor recursion: degree by degree, taking the derivative in the last
    /// steps.
    /// </summary>
    private static double[] Basis(KnotVector knots, int span, double t, int derivative)
    {
        int p = knots.Degree;
        if (derivative > p)
            return new double[p + 1];

        var values = new[] { 1.0 };
        for (int q = 1; q <= p; q++)
        {
            bool derive = q > p - derivative;
            var next = new double[q + 1];
            for (int j = 0; j <= q; j++)
            {
                int m = span - q + j;
                double a = knots[m + q] - knots[m];
                double b = knots[m + q + 1] - knots[m + 1];
                if (j > 0 && a > 0)
                    next[j] += values[j - 1] * (derive ? q : t - knots[m]) / a;
                if (j < q && b > 0)
                    next[j] += values[j] * (derive ? -q : knots[m + q + 1] - t) / b;
            }
            values = next;
        }
        return values;
    }
}
