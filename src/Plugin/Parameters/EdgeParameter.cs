/*
 * Parameter for edge values that can be drawn in the viewport. The preview bounds and the drawing
 * calls are passed to the base class helpers, and Hidden turns the preview off per instance.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using EQlib.Plugin.Types;

namespace EQlib.Plugin.Parameters {
    internal class EdgeParameter : GH_Param<GH_Edge>, IGH_PreviewObject {
        public override Guid ComponentGuid => new Guid("{DD7A4AA3-2D2D-4BBB-8302-85F6A334A288}");

        public bool IsPreviewCapable { get; } = true;

        public EdgeParameter() : base(new GH_InstanceDescription(
                "Edge", "Edge", "Contains a collection of edges", "EQ", "Parameters")) { }

        #region IGH_PreviewObject
        public bool Hidden { get; set; }
        public BoundingBox ClippingBox => Preview_ComputeClippingBox();
        public void DrawViewportMeshes(IGH_PreviewArgs args) => Preview_DrawMeshes(args);
        public void DrawViewportWires(IGH_PreviewArgs args) => Preview_DrawWires(args);
        #endregion
    }
}
