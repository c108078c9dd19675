/*
 * Checks an objective's derivatives by central finite differences. Compute wraps caller arrays as
 * the gradient vector and an n by n row-major Hessian, and asks for all results at once.
 * AssertMatchFiniteDifferences moves one or two parameters by ±h, re-evaluates the energy through
 * Energy, and puts the parameters back before the next step. So the objective's Parameters list
 * must be live: writing a Value must change what Compute returns.
 */
using Xunit;

namespace EQlib.Tests
{
    /// <summary>
    /// Evaluates an objective, and checks its gradient and upper-triangle Hessian against finite
    /// differences of its energy.
    /// </summary>
    internal static class Derivatives
    {
        public static double Compute(IObjective objective, double[] df, double[] hm)
        {
            var g = new RefVector(df);
            var h = new RefMatrix(hm, df.Length, df.Length);
            double f = 0;
            objective.Compute(ref f, ref g, ref h, Request.All);
            return f;
        }

        public static double Energy(IObjective objective)
        {
            var n = objective.Parameters.Count;
            // The gradient and Hessian go into fresh scratch arrays that are thrown away; only the
            // value is kept.
            return Compute(objective, new double[n], new double[n * n]);
        }

        public static void AssertMatchFiniteDifferences(IObjective objective)
        {
            var x = objective.Parameters;
            var n = x.Count;
            var df = new double[n];
            var hm = new double[n * n];
            Compute(objective, df, hm);
            const double h = 1e-4;
            double Shifted(int i, double di, int j, double dj)
            {
                // The shift is undone by subtracting, so a parameter can come back off by
                // rounding, not bit for bit.
                x[i].Value += di;
                x[j].Value += dj;
                var f = Energy(objective);
                x[i].Value -= di;
                x[j].Value -= dj;
                return f;
            }
            for (var i = 0; i < n; i++)
            {
                // Central difference (f(x+h) - f(x-h)) / 2h, with h = 1e-4, checked to 1e-4.
                Assert.Equal(df[i], (Shifted(i, h, i, 0) - Shifted(i, -h, i, 0)) / (2 * h), 1e-4);
                for (var j = i; j < n; j++)
                {
                    // When j == i, both shifts land on the same parameter, so this reads (f(x+2h)
                    // - 2f(x) + f(x-2h)) / 4h², still a second-derivative estimate. Only j >= i is
                    // checked, the upper triangle, to 1e-3.
                    var fd = (Shifted(i, h, j, h) - Shifted(i, h, j, -h) - Shifted(i, -h, j, h) + Shifted(i, -h, j, -h)) / (4 * h * h);
                    Assert.Equal(fd, hm[i * n + j], 1e-3);
                }
            }
        }
    }
}
