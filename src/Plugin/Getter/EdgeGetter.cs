/*
 * Prompts the Rhino user to pick curves or edges and wraps each pick as a GH_Edge. Each GH_Edge
 * holds the picked object's id and its geometry component index. GetCurve takes a single pick,
 * while GetCurves takes one or more. Both return null when the pick does not end with objects.
 */
using EQlib.Plugin.Types;
using Rhino.DocObjects;
using Rhino.Input;
using Rhino.Input.Custom;
using System.Collections.Generic;

namespace EQlib.Plugin.Getter
{
    public sealed class EdgeGetter
    {
        public static GH_Edge GetCurve()
        {
            GetObject getObject = new GetObject();
            getObject.SetCommandPrompt("Edge to reference");
            getObject.GeometryFilter = ObjectType.Curve | ObjectType.EdgeFilter;
            if (getObject.Get() != GetResult.Object)
                return null;
            ObjRef objRef = getObject.Object(0);
            var id = objRef.ObjectId;
            // The component index tells which sub-part of the object was picked, and it is cast to
            // uint for GH_Edge.
            uint edgeIndex = (uint)objRef.GeometryComponentIndex.Index;

            return new GH_Edge(id, edgeIndex);
        }

        public static List<GH_Edge> GetCurves()
        {
            GetObject getObject = new GetObject();
            getObject.SetCommandPrompt("Edge to reference");
            getObject.GeometryFilter = ObjectType.Curve | ObjectType.EdgeFilter;
            // At least one object, no upper limit.
            // Callers must handle null on cancel, as distinct from a list.
            if (getObject.GetMultiple(1, 0) != GetResult.Object)
                return null;

            var edges = new List<GH_Edge>();
            // Edges are added in the order GetObject reports the picked objects.
            for (int i = 0; i < getObject.ObjectCount; i++)
            {
                ObjRef objRef = getObject.Object(i);
                var id = objRef.ObjectId;
                uint edgeIndex = (uint)objRef.GeometryComponentIndex.Index;
                var edge = new GH_Edge(id,edgeIndex);
                edges.Add(edge);
            }

            return edges;
        }
    }
}
