using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace EQlib.Plugin.Types
{
    /// <summary>
    /// Grasshopper wrapper for a model, previewed through its design elements.
    /// </summary>
    internal class GH_Model : GH_Goo<Model>, IGH_PreviewData
    {
        public GH_Model() { }
        public GH_Model(Model value) : base(value) { }

        public override bool IsValid => Value != null;
        public override string TypeName => "eq Model";
        public override string TypeDescription => "";

        /// <summary>
        /// Passes on the same model; no node or element is copied.
        /// </summary>
        public override IGH_Goo Duplicate() => new GH_Model(Value);
        public override string ToString() => Value == null ? "Null model" : $"Model (N:{Value.Nodes.Count} E:{Value.DesignElements.Count})";

        /// <summary>
        /// Needs a non-null Value, as both draw methods do. With no design elements the box stays
        /// BoundingBox.Empty.
        /// </summary>
        public BoundingBox ClippingBox
        {
            get
            {
                var box = BoundingBox.Empty;
                foreach (var element in Value.DesignElements)
                    box.Union(element.BoundingBox);
                return box;
            }
        }

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            // Built once and passed to every element, so all elements draw with the same colour
            // and thickness.
            var e = new DrawWiresArgs { Pipeline = args.Pipeline, Color = args.Color, Thickness = args.Thickness };
            foreach (var element in Value.DesignElements)
                element.DrawWires(e);
        }

        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            var e = new DrawMeshesArgs { Pipeline = args.Pipeline, Material = args.Material };
            foreach (var element in Value.DesignElements)
                element.DrawMeshes(e);
        }
    }
}
