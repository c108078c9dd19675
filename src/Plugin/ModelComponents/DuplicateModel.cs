/*
 * Makes a new model from an existing one by adding some elements and leaving out others, through
 * Model.With. Both element inputs are optional and flattened, so either one may arrive empty. A
 * missing model input ends the solve with no output.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using EQlib.Plugin.Properties;
using EQlib.Plugin.Parameters;

namespace EQlib.Plugin.ModelComponents {
    public class DuplicateModel : GH_Component {
        protected override System.Drawing.Bitmap Icon { get; } = Resources.eqlib_m_model_duplicate;
        public override GH_Exposure Exposure { get; } = GH_Exposure.primary;
        public override Guid ComponentGuid => new Guid("{AD1A8DB1-8DD9-445F-8642-B42565FB3EA5}");

        public DuplicateModel() : base("eq Duplicate Model", "DupModel", string.Empty, "EQ", "3 | Model") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddParameter(new ModelParameter(), "Model", "M", "", GH_ParamAccess.item);
            pManager.AddParameter(new ElementParameter(), "New elements", "N", "", GH_ParamAccess.list);
            pManager.AddParameter(new ElementParameter(), "Skip elements", "S", "", GH_ParamAccess.list);

            // Flattening lets elements from any branch of the input tree reach With as a single
            // list.
            pManager[1].DataMapping = GH_DataMapping.Flatten;
            pManager[1].Optional = true;
            pManager[2].DataMapping = GH_DataMapping.Flatten;
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddParameter(new ModelParameter(), "Model", "M", "", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            Model model = null;
            if (!DA.GetData(0, ref model)) return;

            var newElements = new List<DesignElement>();
            // The result of GetDataList is ignored on purpose. An optional input left unconnected
            // only leaves the list empty, and With receives the empty list unchanged.
            DA.GetDataList(1, newElements);

            var skipElements = new List<DesignElement>();
            DA.GetDataList(2, skipElements);

            // The output is the object With returns. This component never sets the input model on
            // the output.
            var newmodel = model.With(newElements, skipElements);

            DA.SetData(0, newmodel);
        }
    }
}
