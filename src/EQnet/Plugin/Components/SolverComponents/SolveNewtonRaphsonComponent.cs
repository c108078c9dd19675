/*
 * Runs a Newton-Raphson solve on a model's problem. SolveInstance reads the model, the damping,
 * the iteration limit and the residual tolerance, and sets them on a new solver. It then runs the
 * solver and calls AfterSolve on the model. The model and the final residual norm are output. The
 * attached attributes add a Compute button that re-runs the solve on demand.
 */
using System;
using Grasshopper.Kernel;
using EQlib.Plugin.Parameters;           
using EQlib.Solvers;                     

namespace EQnet.Plugin.Components.SolverComponents
{
    public class SolveNewtonRaphsonComponent : GH_Component
    {
        public override Guid ComponentGuid => new Guid("{ECFEC59D-549D-44D4-8D17-128466929DC6}");

        public SolveNewtonRaphsonComponent()
          : base("eq Newton-Raphson Solver", "NewtonSolver",
                 "",
                 "EQ", "5 | Solver") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new ModelParameter(),
                                  "Model", "M", "", GH_ParamAccess.item);

            pManager.AddNumberParameter("Damping",              "D", "", GH_ParamAccess.item, 0.0);
            // By default only one iteration runs per solve.
            pManager.AddIntegerParameter("Maximum Iterations",  "N", "", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("Residual Tolerance",   "Tr","", GH_ParamAccess.item, 1e-5);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new ModelParameter(),
                                  "Model", "M", "", GH_ParamAccess.item);
            pManager.AddNumberParameter("Residual norm",
                                       "R", "", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            EQlib.Model model = null;
            double damping = 0.0;
            int maxIter    = 0;
            double tol     = 0.0;

            // All four inputs are required, but the numeric ones have defaults, so in practice
            // only a missing model stops the solve.
            if (!DA.GetData(0, ref model))          return;
            if (!DA.GetData(1, ref damping))    return;
            if (!DA.GetData(2, ref maxIter))    return;
            if (!DA.GetData(3, ref tol))        return;

            var solver = NewtonSolver.Create(model.Problem);

            // The settings must be assigned before Run, because the solver is created with its own
            // values.
            solver.Damping           = damping;
            solver.MaximumIterations = maxIter;
            solver.ResidualTolerance = tol;

            solver.Run();

            // AfterSolve follows Run, and both happen before the model is written to the output.
            model.AfterSolve();

            DA.SetData(0, model);
            DA.SetData(1, solver.ResidualNorm);
        }

        protected override System.Drawing.Bitmap Icon => null; 
        
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        
        public override void CreateAttributes()
        {
            // Attributes are created only once; later calls keep the existing instance.
            if (m_attributes == null )
                m_attributes = new SolveComponentAttributes(this);
        }
    }
}
