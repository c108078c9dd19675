using System;

namespace EQlib.Integration;

public static class GaussLegendre
{
    /// <summary>
    /// The points and weights of the Gauss-Legendre rule with the given number of points on
    /// [a, b], in ascending order. It integrates polynomials up to degree 2 * order - 1 exactly.
    /// </summary>
    public static (double, double)[] IntegrationPoints(int order, double a, double b)
    {
        var points = new (double, double)[order];
        for (int i = 0; i < order; i++)
        {
            // Newton's method on the Legendre polynomial P_order, from an estimate of its i-th root.
            double x = -Math.Cos(Math.PI * (i + 0.75) / (order + 0.5));
            double derivative = 1.0;
            for (int iteration = 0; iteration < 100; iteration++)
            {
                double p0 = 1.0, p1 = x;
                for (int k = 2; k <= order; k++)
                    (p0, p1) = (p1, ((2 * k - 1) * x * p1 - (k - 1) * p0) / k);
                derivative = order == 1 ? 1.0 : order * (x * p1 - p0) / (x * x - 1.0);
                double step = p1 / derivative;
                x -= step;
                if (Math.Abs(step) < 1e-15)
                    break;
            }
            double weight = 2.0 / ((1.0 - x * x) * derivative * derivative);
            points[i] = ((a + b) / 2 + (b - a) / 2 * x, (b - a) / 2 * weight);
        }
        return points;
    }
}
