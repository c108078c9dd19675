/*
 * Computes a model and reports the norm of the vector returned by its Df method. The same model
 * object that came in is passed on after Compute has run on it.
 */
using System;

using Grasshopper.Kernel;
using EQlib.Plugin.Properties;
using EQlib.Plugin.Parameters;

namespace EQlib.Plugin.ModelComponents {
    public class EvaluateModel : GH_Component {
        protected override System.Drawing.Bitmap Icon { get; } = Resources.eqlib_r_model_evaluate;
        public override GH_Exposure Exposure { get; } = GH_Exposure.primary;
        public override Guid ComponentGuid => new Guid("{D20C985D-7C29-49CE-B6FD-529BBA9BD6E0}");

        public EvaluateModel() : base("eq Evaluate Model", "Evaluate", string.Empty, "EQ", "4 | Results") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddParameter(new ModelParameter(), "Model", "M", "", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddParameter(new ModelParameter(), "Model", "M", "", GH_ParamAccess.item);
            pManager.AddNumberParameter("Residual norm", "r", "", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            Model model = null;
            if (!DA.GetData(0, ref model)) return;

            // Compute must run before Df so that the norm reflects this computation. The model
            // reference set on the output is the one read from the input, not a copy made here.
            model.Compute();
            double resid_norm = LinearAlgebra.Norm(model.Df());

            DA.SetData(0, model);
            DA.SetData(1, resid_norm);
        }
    }
}
