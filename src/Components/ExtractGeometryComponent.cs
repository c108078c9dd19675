/*
 * Takes a model and outputs the geometry of all its design elements as one flat list. Each element
 * is asked for its own geometry, with the document's absolute tolerance.
 */
using Grasshopper.Kernel;
using System;
using System.Linq;

using Rhino.Geometry;
using Rhino.DocObjects;

using EQlib.Plugin.Parameters;
using EQlib.DesignElements;
using EQlib.Geometry;

namespace EQlib.Components
{
    public class ExtractGeometryComponent : GH_Component
    {
        public override Guid ComponentGuid => new Guid("{E8FA100C-EC2C-48E0-8359-74727CAE6DCD}");

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        public ExtractGeometryComponent() : base("eq Extract Geometry", "Geometry", "", "EQ", "3 | Elements") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new ModelParameter(), "Model", "M", "", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Model model = null;

            if (!DA.GetData(0, ref model))
                return;

            // The settings carry only the document's absolute tolerance; no other model settings
            // are filled in.
            var args = new ExtractGeometryArgs() { ModelSettings = new ModelSettings() { AbsoluteTolerance = DocumentTolerance() } };

            // SelectMany joins each element's geometry in the order of model.DesignElements,
            // keeping each element's pieces together.
            var geometry = model.DesignElements.SelectMany(d => d.ExtractGeometry(args));

            DA.SetDataList(0, geometry);
        }
    }
}
