/*
 * Lists the location and residual vector of each node in a model. A positive tolerance can drop
 * small residuals. The two outputs are parallel lists: entry i of the locations belongs to entry i
 * of the residuals.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Rhino.Geometry;
using EQlib.Plugin.Properties;
using EQlib.Plugin.Parameters;

namespace EQlib.Plugin.ModelComponents {
    public class GetResiduals : GH_Component {
        protected override System.Drawing.Bitmap Icon { get; } = Resources.eqlib_r_residuals;
        public override GH_Exposure Exposure { get; } = GH_Exposure.primary;
        public override Guid ComponentGuid => new Guid("{2EA32364-4814-4183-8F08-875B69BEB418}");

        public GetResiduals() : base("eq Residuals", "Residuals", string.Empty, "EQ", "4 | Results") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddParameter(new ModelParameter(), "Model", "M", "", GH_ParamAccess.item);
            // The default of 0 disables the filter, so every node is listed.
            pManager.AddNumberParameter("Tolerance", "T", "", GH_ParamAccess.item, 0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddPointParameter("Location", "P", "", GH_ParamAccess.list);
            pManager.AddVectorParameter("Residual", "R", "", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            Model model = null;
            if (!DA.GetData(0, ref model)) return;

            double tol = 0;
            // If the tolerance input yields no data, the solve stops with no output.
            if (!DA.GetData(1, ref tol)) return;

            var locations = new List<Point3d>();
            var residuals = new List<Vector3d>();

            foreach (Node node in model.Nodes) {
                Vector3d res = node.Residual;

                // The filter applies only when tol is positive, and the comparison is strict. For
                // example, with tol 0.01 a residual of length 0.005 is dropped and one of exactly
                // 0.01 is kept. A zero or negative tol keeps every node.
                if (tol > 0 && (res.Length < tol)) continue;

                locations.Add(node.Location);
                residuals.Add(res);
            }

            DA.SetDataList(0, locations);
            DA.SetDataList(1, residuals);
        }
    }
}
