using System;
using System.Linq;
using MathNet.Numerics.LinearAlgebra;

namespace EQlib.Solvers
{
    /// <summary>
    /// Newton–Raphson on the problem's active variables: each step solves (H + Damping·I)·Δ = −g.
    /// </summary>
    public class NewtonSolver
    {
        private readonly Problem _problem;

        private NewtonSolver(Problem problem)
        {
            _problem = problem;
        }

        public static NewtonSolver Create(Problem problem) => new NewtonSolver(problem);

        public double Damping { get; set; }

        public int MaximumIterations { get; set; } = 1;

        public double ResidualTolerance { get; set; } = 1e-5;

        /// <summary>
        /// ‖g‖ at the final state.
        /// </summary>
        public double ResidualNorm { get; private set; }

        public int Iterations { get; private set; }

        /// <summary>
        /// Stops when ‖g‖ ≤ ResidualTolerance or after MaximumIterations steps.
        /// </summary>
        public void Run()
        {
            for (Iterations = 0; ; Iterations++)
            {
                _problem.Compute(Request.All);
                var g = Vector<double>.Build.DenseOfArray(_problem.Df());
                ResidualNorm = g.L2Norm();

                if (ResidualNorm <= ResidualTolerance || Iterations >= MaximumIterations)
                    return;

                var h = Matrix<double>.Build.DenseOfArray(_problem.Hm());
                h += Damping * Matrix<double>.Build.DenseIdentity(h.RowCount);
                var delta = h.Solve(-g);
                _problem.SetX((Vector<double>.Build.DenseOfArray(_problem.GetX()) + delta).ToArray());
            }
        }
    }
}
