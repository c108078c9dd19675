/*
 * Tests edge picking and edge preview on top of the picking stub. Pick queues object references,
 * each to a Brep edge of one fixed id, and each prompt or getter takes its picks from that static
 * queue. A pick left unused would therefore reach the next prompt. With the queue empty, a prompt
 * cancels. The preview test adds a box to the shared active document and reads back what the
 * parameter asked the display to draw.
 */
using System;
using System.Collections.Generic;
using EQlib.Plugin.Getter;
using EQlib.Plugin.Parameters;
using EQlib.Plugin.Types;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Xunit;

namespace EQlib.Tests
{
    public class EdgeTests
    {
        /// <summary>
        /// This id is never added to the document; the pick and getter tests only compare it back.
        /// </summary>
        private static readonly Guid Id = Guid.NewGuid();

        private static void Pick(params int[] edges)
        {
            foreach (var edge in edges)
                GetObject.Picks.Enqueue(new ObjRef(Id, new ComponentIndex(ComponentIndexType.BrepEdge, edge)));
        }

        /// <summary>Calls the "Set one" and "Set multiple" prompts as Grasshopper's menu does.</summary>
        private class Prompt : EdgeIndexParameter
        {
            /// <summary>
            /// Exposes the parameter's protected prompt methods so a test can call them as the menu
            /// would.
            /// </summary>
            public GH_GetterResult One(ref GH_Integer value) => Prompt_Singular(ref value);
            public GH_GetterResult Several(ref List<GH_Integer> values) => Prompt_Plural(ref values);
        }

        [Fact]
        public void PickingAnEdgeStoresItsIndexAndACancelChangesNothing()
        {
            GH_Integer value = null;
            Pick(2);
            Assert.Equal(GH_GetterResult.success, new Prompt().One(ref value));
            Assert.Equal(2, value.Value);

            // Nothing is queued now, so the prompt cancels and the value picked before stays at 2.
            Assert.Equal(GH_GetterResult.cancel, new Prompt().One(ref value));
            Assert.Equal(2, value.Value);
        }

        [Fact]
        public void PickingSeveralEdgesStoresEachIndex()
        {
            var values = new List<GH_Integer>();
            Pick(1, 3);
            Assert.Equal(GH_GetterResult.success, new Prompt().Several(ref values));
            Assert.Equal(new[] { 1, 3 }, values.ConvertAll(o => o.Value));
        }

        [Fact]
        public void TheGetterGivesThePickedEdgeOrNullOnCancel()
        {
            Pick(2);
            // The getter gives the object id with the edge index as an unsigned int. The second
            // call finds the queue empty and gives null.
            Assert.Equal((Id, 2u), EdgeGetter.GetCurve().Value);
            Assert.Null(EdgeGetter.GetCurve());
        }

        [Fact]
        public void AnEdgeParameterDrawsTheBrepEdgeOfTheDocument()
        {
            var brep = Brep.CreateFromBox(new BoundingBox(0, 0, 0, 1, 2, 3));
            var parameter = new EdgeParameter();
            // Wraps the id that the document gives the added box together with edge index 2. The
            // document is static and keeps objects across tests.
            parameter.AddVolatileData(new GH_Path(0), 0, new GH_Edge(RhinoDoc.ActiveDoc.Objects.Add(brep), 2));
            var args = new GH_PreviewArgs();
            parameter.DrawViewportWires(args);

            // Assert.Single requires exactly one draw call, and its geometry must be a curve
            // starting where the box's edge 2 starts.
            var edge = (Curve)Assert.Single(args.Display.Drawn).Geometry;
            Assert.Equal(brep.Edges[2].PointAtStart, edge.PointAtStart);
            Assert.Equal(brep.Edges[2].GetBoundingBox(false).Max, parameter.ClippingBox.Max);
        }
    }
}
