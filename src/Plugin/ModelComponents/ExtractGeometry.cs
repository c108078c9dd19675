/*
 * Collects geometry from a model's design elements. It takes either all of them or only those
 * whose IDs match the given elements. Every ExtractGeometry call shares one argument object, built
 * from the model's timestamp and the document tolerance. The second output lists the model's own
 * element objects in the order their geometry was added.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Rhino.Geometry;
using EQlib.Plugin.Properties;
using EQlib.Plugin.Parameters;

namespace EQlib.Plugin.ModelComponents {
    public class ExtractGeometry : GH_Component {
        protected override System.Drawing.Bitmap Icon { get; } = Resources.eqlib_m_deconstruct_model;
        public override GH_Exposure Exposure { get; } = GH_Exposure.primary;
        public override Guid ComponentGuid => new Guid("{B3368A33-CA6E-4163-9FD5-3B93A18098B4}");

        public ExtractGeometry() : base("eq Extract Geometries", "Geometry", string.Empty, "EQ", "3 | Model") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddParameter(new ModelParameter(), "Model", "M", "", GH_ParamAccess.item);
            pManager.AddParameter(new ElementParameter(), "Elements", "E", "", GH_ParamAccess.list);

            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddGeometryParameter("Geometry", "G", "", GH_ParamAccess.list);
            pManager.AddParameter(new ElementParameter(), "Elements", "E", "", GH_ParamAccess.list);

            // Turns off the preview of the element output, so only the extracted geometry is
            // drawn.
            pManager.HideParameter(1);
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            Model model = null;
            if (!DA.GetData(0, ref model)) return;

            var elements = new List<DesignElement>();
            // When the optional input is empty or unconnected, GetDataList returns false, and that
            // switches to extracting every element.
            bool extractAll = !DA.GetDataList(1, elements);

            var argsExtract = new ExtractGeometryArgs(model.Timestamp) {
                ModelSettings = new ModelSettings() { AbsoluteTolerance = DocumentTolerance() },
            };

            var outputGeometry = new List<GeometryBase>();
            var outputElements = new List<DesignElement>();

            if (extractAll) {
                // The capacity is set in advance because each model element adds exactly one
                // entry. In the filtered branch the element count is only an upper bound.
                outputElements.Capacity = model.DesignElements.Count;

                foreach (var element in model.DesignElements) {
                    outputGeometry.AddRange(element.ExtractGeometry(argsExtract));
                    outputElements.Add(element);
                }
            } else {
                outputElements.Capacity = elements.Count;

                // Each lookup returns the model's own element rather than the input object. IDs
                // not found in the model are skipped without a message. An ID given twice yields
                // its geometry and element twice.
                var ids = elements.Select(d => d.ID);
                foreach (var id in ids) {
                    if (model.DesignElements.TryGetValue(id, out var element)) {
                        outputGeometry.AddRange(element.ExtractGeometry(argsExtract));
                        outputElements.Add(element);
                    }
                }
            }

            DA.SetDataList(0, outputGeometry);
            DA.SetDataList(1, outputElements);
        }
    }
}
