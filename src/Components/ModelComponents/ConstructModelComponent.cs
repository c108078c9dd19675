/*
 * Collects design elements into a single Model, built with the document's absolute tolerance as
 * its model settings. The model is sent out as one item.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;

using Rhino.Geometry;
using Rhino.DocObjects;

using EQlib.Plugin.Parameters;
using EQlib.DesignElements;
using EQlib.Geometry;

namespace EQlib.Components.ModelComponents
{
    public class ConstructModelComponent : GH_Component
    {
        public override Guid ComponentGuid => new Guid("{2E4A180C-6936-427D-BCFB-A3F967012CBD}");

        public override GH_Exposure Exposure => GH_Exposure.primary;

        public ConstructModelComponent() : base("eq Model", "Model", "", "EQ", "4 | Model") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new ElementParameter(), "Elements", "E", "", GH_ParamAccess.list);

            // Flattening collapses any data tree into one list. Elements from every branch
            // therefore end up in a single model, rather than one model per branch.
            pManager[0].DataMapping = GH_DataMapping.Flatten;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new ModelParameter(), "Model", "M", "", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var elements = new List<DesignElement>();

            // Without element input, no model is created and the output stays empty.
            if (!DA.GetDataList(0, elements))
                return;

            var settings = new ModelSettings() { AbsoluteTolerance = DocumentTolerance() };

            var model = Model.Create(elements, settings);

            DA.SetData(0, model);
        }
    }
}
