/*
 * Holds models, previews them, and bakes every design element of every stored model into a Rhino
 * document. Unlike ElementParameter, it builds a separate argument object for each model, so each
 * one carries that model's timestamp.
 */
using Grasshopper.Kernel;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using EQlib.Plugin.Types;

namespace EQlib.Plugin.Parameters {
    internal class ModelParameter : GH_Param<GH_Model>, IGH_PreviewObject, IGH_BakeAwareObject {
        public override Guid ComponentGuid => new Guid("{238830F5-361D-4E6D-AC67-B0B814B0029D}");

        public bool IsBakeCapable { get; } = true;

        public ModelParameter() : base(new GH_InstanceDescription(
                "eq Model", "Model", string.Empty, "EQ", "Parameters")) { }

        #region IGH_PreviewObject
        public bool Hidden { get; set; }
        public bool IsPreviewCapable => true;
        public BoundingBox ClippingBox => Preview_ComputeClippingBox();
        public void DrawViewportMeshes(IGH_PreviewArgs args) => Preview_DrawMeshes(args);
        public void DrawViewportWires(IGH_PreviewArgs args) => Preview_DrawWires(args);
        #endregion

        #region IGH_BakeAwareObject
        public void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids) =>
            BakeGeometry(doc, null, obj_ids);

        public void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids) {
            foreach (GH_Model ghModel in m_data) {
                // A new args object is made per model because the timestamp differs between
                // models. The tolerance and obj_ids are the same each time. With null attributes,
                // default attributes are created again for each model.
                var bakeArgs = new BakeArgs(ghModel.Value.Timestamp) {
                    ModelSettings = new ModelSettings() {
                        AbsoluteTolerance = doc.ModelAbsoluteTolerance
                    },
                    Document = doc,
                    Attributes = att ?? doc.CreateDefaultAttributes(),
                    ObjectIds = obj_ids
                };

                // Every element of the model is baked with that model's args, in the order
                // DesignElements enumerates them.
                foreach (var element in ghModel.Value.DesignElements) {
                    element.Bake(bakeArgs);
                }
            }
        }
        #endregion
    }
}
