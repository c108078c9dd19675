/*
 * Grasshopper parameter that holds cross-section values. It always reports itself as preview
 * capable. The clipping box, mesh drawing and wire drawing are passed to the base class preview
 * helpers, and Hidden switches the preview per instance.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using EQlib.Plugin.Types;

namespace EQlib.Plugin.Parameters {
    internal class CrossSectionParameter : GH_Param<GH_CrossSection>, IGH_PreviewObject {
        public override Guid ComponentGuid => new Guid("{5EE88E08-2A8E-4C0C-86DC-955C801442D0}");

        public CrossSectionParameter() : base(new GH_InstanceDescription(
                "eq Cross Section", "Cross Section", string.Empty, "EQ", "Parameters")) { }

        #region IGH_PreviewObject
        public bool Hidden { get; set; }
        public bool IsPreviewCapable => true;
        public BoundingBox ClippingBox => Preview_ComputeClippingBox();
        public void DrawViewportMeshes(IGH_PreviewArgs args) => Preview_DrawMeshes(args);
        public void DrawViewportWires(IGH_PreviewArgs args) => Preview_DrawWires(args);
        #endregion
    }
}
