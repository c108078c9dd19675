/*
 * Wraps a document object id and an edge index as Grasshopper data, and previews that edge when
 * the object is found as a Brep. The edge is looked up in the active document on each access, so
 * both the clipping box and the wire preview follow the current document and fall back to an empty
 * box and no drawing.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;

namespace EQlib.Plugin.Types
{
    /// <summary>
    /// Grasshopper wrapper for a picked edge: the document object's id and the edge's index,
    /// previewed as that Brep edge while the document holds it.
    /// </summary>
    public class GH_Edge : GH_Goo<(Guid ObjectId, uint EdgeIndex)>, IGH_PreviewData
    {
        public GH_Edge() { }
        public GH_Edge(Guid objectId, uint edgeIndex) : base((objectId, edgeIndex)) { }

        /// <summary>
        /// Only the id is checked; an out-of-range edge index still counts as valid.
        /// </summary>
        public override bool IsValid => Value.ObjectId != Guid.Empty;
        public override string TypeName => "eq Edge";
        public override string TypeDescription => "";

        public override IGH_Goo Duplicate() => new GH_Edge(Value.ObjectId, Value.EdgeIndex);
        public override string ToString() => $"Edge {Value.EdgeIndex} of {Value.ObjectId}";

        /// <summary>
        /// The index is compared as unsigned before the cast to int.
        /// </summary>
        private Curve Curve => RhinoDoc.ActiveDoc.Objects.Find(Value.ObjectId) is Brep brep && Value.EdgeIndex < brep.Edges.Count
            ? brep.Edges[(int)Value.EdgeIndex] : null;

        public BoundingBox ClippingBox => Curve?.GetBoundingBox(false) ?? BoundingBox.Empty;

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            if (Curve is Curve curve)
                args.Pipeline.DrawCurve(curve, args.Color, args.Thickness);
        }

        /// <summary>
        /// An edge has no surface, so nothing is drawn here.
        /// </summary>
        public void DrawViewportMeshes(GH_PreviewMeshArgs args) { }
    }
}
