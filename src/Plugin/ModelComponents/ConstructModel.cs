/*
 * Builds a model from a list of design elements and a tolerance, and outputs it as one model item.
 * SolveInstance reads the elements, settles on a tolerance, wraps it in model settings and passes
 * both to Model.Create.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using EQlib.Plugin.Properties;
using EQlib.Plugin.Parameters;

namespace EQlib.Plugin.ModelComponents {
    public class ConstructModel : GH_Component {
        protected override System.Drawing.Bitmap Icon { get; } = Resources.eqlib_m_model;
        public override GH_Exposure Exposure { get; } = GH_Exposure.primary;
        public override Guid ComponentGuid => new Guid("{303E1DCE-544D-4D8A-9496-EDE6F5A1B6C6}");
        
        public ConstructModel() : base("eq Model", "Model", string.Empty, "EQ", "3 | Model") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddParameter(new ElementParameter(), "Elements", "E", "", GH_ParamAccess.list);
            // The default of -1 means "use the document tolerance", because SolveInstance replaces
            // any negative value.
            pManager.AddNumberParameter("Tolerance", "T", "", GH_ParamAccess.item, -1);

            // Flattening merges the whole input tree into one list, so a single model is built
            // from elements on every branch.
            pManager[0].DataMapping = GH_DataMapping.Flatten;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddParameter(new ModelParameter(), "Model", "M", "", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            var designElements = new List<DesignElement>();
            if (!DA.GetDataList(0, designElements)) return;

            double dTol = 0;
            // The document tolerance is used when the input gives no data or is negative. For
            // example, the default -1 becomes DocumentTolerance(), while an explicit 0 is kept as
            // given.
            if (!DA.GetData(1, ref dTol) || dTol < 0) {
                dTol = DocumentTolerance();
            }

            var modelSettings = new ModelSettings { AbsoluteTolerance = dTol };
            Model model = Model.Create(designElements, modelSettings);
            DA.SetData(0, model);
        }
    }
}
