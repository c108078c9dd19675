using System.Collections.Generic;
using System.Linq;

namespace EQlib.Solvers
{
    /// <summary>
    /// The model's energy over its variables: the sum of the objectives, with the gradient and
    /// Hessian assembled from each objective's local gradient and upper-triangle Hessian. The
    /// unknowns are the active variables.
    /// </summary>
    public class Problem
    {
        private readonly Model _model;
        private readonly List<IObjective> _objectives;
        private readonly List<Variable> _variables = new();
        private readonly Dictionary<Variable, int> _indices = new();
        private readonly int[][] _objectiveIndices;
        private int[] _active = new int[0];

        internal Problem(Model model, List<IObjective> objectives)
        {
            _model = model;
            _objectives = objectives;
            foreach (var node in model.Nodes)
            {
                IndexOf(node.X);
                IndexOf(node.Y);
                IndexOf(node.Z);
            }
            _objectiveIndices = objectives.Select(o => o.Parameters.Select(IndexOf).ToArray()).ToArray();
            G = new double[_variables.Count];
            H = new double[_variables.Count, _variables.Count];
        }

        private int IndexOf(Variable variable)
        {
            if (!_indices.TryGetValue(variable, out var index))
            {
                index = _variables.Count;
                _indices.Add(variable, index);
                _variables.Add(variable);
            }
            return index;
        }

        /// <summary>
        /// Energy, gradient and Hessian over all variables, fixed ones included.
        /// </summary>
        public double F { get; private set; }
        public double[] G { get; }
        public double[,] H { get; }

        public double[] GetX() => _active.Select(i => _variables[i].Value).ToArray();

        public void SetX(double[] x)
        {
            for (var i = 0; i < _active.Length; i++)
                _variables[_active[i]].Value = x[i];
        }

        public double[] Df() => _active.Select(i => G[i]).ToArray();

        public double[,] Hm()
        {
            var n = _active.Length;
            var hm = new double[n, n];
            for (var i = 0; i < n; i++)
                for (var j = 0; j < n; j++)
                    hm[i, j] = H[_active[i], _active[j]];
            return hm;
        }

        /// <summary>
        /// Lets the model update what changed, evaluates the objectives at the variables' values
        /// and sets each node's residual.
        /// </summary>
        public void Compute(Request request)
        {
            _model.BeforeCompute();
            _active = Enumerable.Range(0, _variables.Count).Where(i => _variables[i].IsActive).ToArray();
            F = 0;
            System.Array.Clear(G, 0, G.Length);
            System.Array.Clear(H, 0, H.Length);

            for (var k = 0; k < _objectives.Count; k++)
            {
                var indices = _objectiveIndices[k];
                var n = indices.Length;
                var dfData = new double[n];
                var hmData = new double[n * n];
                var df = new RefVector(dfData);
                var hm = new RefMatrix(hmData, n, n);
                var f = 0.0;
                _objectives[k].Compute(ref f, ref df, ref hm, request);

                F += f;
                for (var i = 0; i < n; i++)
                {
                    G[indices[i]] += dfData[i];
                    // The objective fills the upper triangle; each entry off the diagonal stands
                    // for itself and its mirror.
                    H[indices[i], indices[i]] += hmData[i * n + i];
                    for (var j = i + 1; j < n; j++)
                    {
                        H[indices[i], indices[j]] += hmData[i * n + j];
                        H[indices[j], indices[i]] += hmData[i * n + j];
                    }
                }
            }

            foreach (var node in _model.Nodes)
                node.Residual = new Vector3(G[_indices[node.X]], G[_indices[node.Y]], G[_indices[node.Z]]);
        }
    }
}
