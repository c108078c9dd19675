/*
 * Holds design elements, previews them, and bakes them into a Rhino document. Baking builds one
 * argument object from the document tolerance, the attributes and the caller's object id list.
 * Each stored element then bakes itself with that object.
 */
using Grasshopper.Kernel;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using EQlib.Plugin.Types;

namespace EQlib.Plugin.Parameters {
    internal class ElementParameter : GH_Param<GH_Element>, IGH_PreviewObject, IGH_BakeAwareObject {
        public override Guid ComponentGuid => new Guid("{6AC1EEAE-EFCD-4580-9541-4C3611455E09}");

        public bool IsPreviewCapable { get; } = true;

        public bool IsBakeCapable { get; } = true;

        public ElementParameter() : base(new GH_InstanceDescription(
                "eq Element", "Element", string.Empty, "EQ", "Parameters")) { }

        #region IGH_PreviewObject
        public bool Hidden { get; set; }
        public BoundingBox ClippingBox => Preview_ComputeClippingBox();
        public void DrawViewportMeshes(IGH_PreviewArgs args) => Preview_DrawMeshes(args);
        public void DrawViewportWires(IGH_PreviewArgs args) => Preview_DrawWires(args);
        #endregion

        #region IGH_BakeAwareObject
        /// <summary>
        /// Passing null attributes makes the full overload create default attributes from the
        /// document.
        /// </summary>
        public void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids) =>
            BakeGeometry(doc, null, obj_ids);

        public void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids) {
            // Guid.Empty takes the place where ModelParameter passes a model's timestamp, because
            // these values are not tied to any model.
            BakeArgs bakeArgs = new BakeArgs(Guid.Empty) {
                ModelSettings = new ModelSettings() {
                    AbsoluteTolerance = doc.ModelAbsoluteTolerance
                },
                Document = doc,
                Attributes = att ?? doc.CreateDefaultAttributes(),
                ObjectIds = obj_ids
            };

            // m_data holds the items from every branch. All elements share this one args object,
            // so they use the same attributes and the same obj_ids list.
            foreach (GH_Element ghElement in m_data) {
                ghElement.Value.Bake(bakeArgs);
            }
        }
        #endregion
    }
}
