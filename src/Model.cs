using System;
using System.Collections.Generic;
using System.Linq;
using EQlib.Solvers;

namespace EQlib
{
    /// <summary>
    /// The analysis model built from design elements: its nodes, the elements' own copies and the
    /// problem the solver works on.
    /// </summary>
    public class Model
    {
        private Model(ModelBuilder builder, ModelSettings settings)
        {
            Settings = settings;
            Nodes = builder.Nodes;
            DesignElements = builder.DesignElements;
            Properties = builder.Properties;
            ControlMeshes = builder.ControlMeshes;
            Timestamp = Guid.NewGuid();
            Problem = new Problem(this, builder.Objectives);
        }

        public static Model Create(List<DesignElement> designElements, ModelSettings settings)
        {
            var builder = ModelBuilder.Create(designElements, settings.AbsoluteTolerance);
            return new Model(builder, settings);
        }

        public ModelSettings Settings { get; }
        public List<Node> Nodes { get; }
        public Collections.DesignElementCollection DesignElements { get; }
        public Collections.PropertyCollection Properties { get; }
        public ControlMeshCollection ControlMeshes { get; }
        public Problem Problem { get; }

        /// <summary>
        /// New after each solve, so that shared geometry is updated once per solve.
        /// </summary>
        public Guid Timestamp { get; private set; }

        /// <summary>
        /// Updates what changed, runs each element's BeforeCompute and evaluates the energy, its
        /// gradient and Hessian; each node's residual is then the gradient at its coordinates.
        /// </summary>
        public void Compute() => Problem.Compute(Request.All);

        internal void BeforeCompute()
        {
            foreach (var property in Properties.Values)
                property.Update();
            foreach (var element in DesignElements)
                element.BeforeCompute(this);
        }

        /// <summary>
        /// The gradient over the free variables, as of the last compute.
        /// </summary>
        public double[] Df() => Problem.Df();

        /// <summary>
        /// A new model of this model's current elements, solved geometry included, less those
        /// whose ID is among the skipped, plus the new ones, with the same settings.
        /// </summary>
        public Model With(IEnumerable<DesignElement> newElements, IEnumerable<DesignElement> skipElements)
        {
            var skip = new HashSet<Guid>(skipElements.Select(o => o.ID));
            var elements = DesignElements.Where(o => !skip.Contains(o.ID)).Concat(newElements).ToList();
            return Create(elements, Settings);
        }

        public void AfterSolve()
        {
            Timestamp = Guid.NewGuid();
            foreach (var element in DesignElements)
                element.AfterSolve(this);
            ControlMeshes.Update();
        }
    }
}
