using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace EQlib.Plugin.Types
{
    /// <summary>
    /// Grasshopper wrapper for a design element, previewed through the element's own drawing.
    /// </summary>
    internal class GH_Element : GH_Goo<DesignElement>, IGH_PreviewData
    {
        public GH_Element() { }
        public GH_Element(DesignElement value) : base(value) { }

        public override bool IsValid => Value != null;
        public override string TypeName => "eq Element";
        public override string TypeDescription => "";

        /// <summary>
        /// Passes on the same Value; nothing here copies the element.
        /// </summary>
        public override IGH_Goo Duplicate() => new GH_Element(Value);
        public override string ToString() => Value?.GetType().Name ?? "Null element";

        /// <summary>
        /// Needs a non-null Value, as both draw methods do; IsValid is false exactly when Value is
        /// null.
        /// </summary>
        public BoundingBox ClippingBox => Value.BoundingBox;

        public void DrawViewportWires(GH_PreviewWireArgs args) =>
            Value.DrawWires(new DrawWiresArgs { Pipeline = args.Pipeline, Color = args.Color, Thickness = args.Thickness });

        public void DrawViewportMeshes(GH_PreviewMeshArgs args) =>
            Value.DrawMeshes(new DrawMeshesArgs { Pipeline = args.Pipeline, Material = args.Material });
    }
}
