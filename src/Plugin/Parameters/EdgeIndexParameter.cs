/*
 * Persistent integer parameter whose values are set by picking curves or edges in Rhino. Each pick
 * stores only the geometry component index of the selected object. The singular and plural prompts
 * share the same geometry filter. Both return cancel unless the pick ends with objects.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Input.Custom;
using Rhino.DocObjects;

namespace EQlib.Plugin.Parameters {
    internal class EdgeIndexParameter : GH_PersistentParam<GH_Integer> {
        public override Guid ComponentGuid => new Guid("{B7F98383-E689-48E0-A173-A0CAFB975632}");

        public EdgeIndexParameter() : base(new GH_InstanceDescription(
            "Edge", "Edge", "Contains a collection of edges", "EQ", "Parameters")) { }
        
        protected override GH_GetterResult Prompt_Singular(ref GH_Integer value) {
            GetObject go = new GetObject();
            go.SetCommandPrompt("Select edge");
            go.GeometryFilter = ObjectType.Curve | ObjectType.EdgeFilter;
            if (go.Get() != Rhino.Input.GetResult.Object) return GH_GetterResult.cancel;

            // Only the index is kept; the object the edge belongs to is not stored in the value.
            int index = go.Object(0).GeometryComponentIndex.Index;
            value = new GH_Integer(index);
            return GH_GetterResult.success;
        }

        protected override GH_GetterResult Prompt_Plural(ref List<GH_Integer> values) {
            GetObject go = new GetObject();
            go.SetCommandPrompt("Select edges");
            go.GeometryFilter = ObjectType.Curve | ObjectType.EdgeFilter;
            // GetMultiple(1, 0) requires at least one pick and sets no upper limit on the number
            // of picks.
            if (go.GetMultiple(1, 0) != Rhino.Input.GetResult.Object) return GH_GetterResult.cancel;

            // A new list replaces the existing values, so earlier values are not carried over.
            values = new List<GH_Integer>();

            int count = go.ObjectCount;
            for (int i = 0; i < count; i++) {
                var ghInt = new GH_Integer(go.Object(i).GeometryComponentIndex.Index);
                values.Add(ghInt);
            }
            return GH_GetterResult.success;
        }
    }
}
