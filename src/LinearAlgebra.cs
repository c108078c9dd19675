using System;

namespace EQlib
{
    /// <summary>
    /// Small vector helpers over arrays of doubles.
    /// </summary>
    public static class LinearAlgebra
    {
        public static double Norm(double[] v)
        {
            var sum = 0.0;
            foreach (var x in v)
            {
                sum += x * x;
            }
            return Math.Sqrt(sum);
        }
    }
}
