// Stand-in for RhinoCommon's Curve.GetLength(), which the Rhino3dm package lacks: the curve's
// arc length, by 3-point Gauss-Legendre quadrature of |C'(t)| on 16 pieces of each span (exact
// for lines and polylines).
using System;

namespace Rhino.Geometry
{
    public static class CurveGetLengthExtensions
    {
        public static double GetLength(this Curve curve)
        {
            double[] nodes = { -Math.Sqrt(0.6), 0, Math.Sqrt(0.6) };
            double[] weights = { 5.0 / 9, 8.0 / 9, 5.0 / 9 };
            double length = 0;
            for (int i = 0; i < curve.SpanCount; i++)
            {
                var span = curve.SpanDomain(i);
                double h = span.Length / 16;
                for (int k = 0; k < 16; k++)
                {
                    for (int g = 0; g < 3; g++)
                    {
                        double t = span.T0 + h * (k + 0.5 + nodes[g] / 2);
                        length += weights[g] * h / 2 * curve.DerivativeAt(t, 1)[1].Length;
                    }
                }
            }
            return length;
        }
    }
}
