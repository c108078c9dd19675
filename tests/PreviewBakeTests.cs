/*
 * Exercises viewport preview and baking of element and model output parameters. A shared helper
 * builds and solves a three-bar triangle with supports at A and C and a downward load at B. The
 * tests draw through GH_PreviewArgs, whose Display records each draw call with its geometry, and
 * they bake into a fresh RhinoDoc. Each drawing test calls the wires pass before the meshes pass,
 * so the recorded order shows which pass drew what.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EQlib.Plugin.Components;
using ConstructModel = EQlib.Plugin.Components.ConstructModel;
using EQnet.Plugin.Components.SolverComponents;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;
using Xunit;

namespace EQlib.Tests
{
    public class PreviewBakeTests
    {
        private static readonly Point3d A = new Point3d(0, 0, 0), B = new Point3d(1, 0, 0), C = new Point3d(2, 0, 0);

        /// <summary>Three trusses A–B–C–A, supported at A and C, loaded at B, solved.</summary>
        private static (ConstructTruss Truss, ConstructModel Model, SolveNewtonRaphsonComponent Solver) Solved()
        {
            // Three separate lines close the triangle, so the C–A bar joins the two supports
            // directly.
            var truss = new ConstructTruss().Set(0, new Line(A, B), new Line(B, C), new Line(C, A)).Set(3, 10.0);
            var supports = new ConstructSupportNode().Set(0, A, C);
            var load = new ConstructLoadNode().Set(0, B).Set(1, new Vector3d(0, 0, -5));
            var model = new ConstructModel().Wire(0, truss).Wire(0, supports).Wire(0, load);
            var solver = new SolveNewtonRaphsonComponent().Wire(0, model).Set(2, 50);
            Definition.Run(truss, supports, load, model, solver);
            return (truss, model, solver);
        }

        [Fact]
        public void ElementAndSolvedModelParametersDrawTheirLinesInsideTheirClippingBox()
        {
            var (truss, _, solver) = Solved();
            // The truss output holds the unsolved elements and the solver output holds the solved
            // model, and both must draw exactly the three bars.
            foreach (var parameter in new[] { truss.Params.Output[0], solver.Params.Output[0] }.Cast<IGH_PreviewObject>())
            {
                var args = new GH_PreviewArgs();
                parameter.DrawViewportWires(args);
                parameter.DrawViewportMeshes(args);

                Assert.Equal(3, args.Display.Drawn.Count(o => o.Call == "DrawCurve"));
                // Both ends of each drawn curve must lie in the parameter's ClippingBox, so the
                // reported box covers everything the parameter draws.
                Assert.All(args.Display.Drawn.Select(o => (Curve)o.Geometry), o => Assert.True(
                    parameter.ClippingBox.Contains(o.PointAtStart) && parameter.ClippingBox.Contains(o.PointAtEnd)));
            }
            // The load pushes B below z 0 in the solved model. This shows the box follows the
            // solved geometry and not the initial lines, which all lie at z 0.
            Assert.True(((IGH_PreviewObject)solver.Params.Output[0]).ClippingBox.Min.Z < -0.1);
        }

        [Fact]
        public void AModelParameterDrawsMeshAndBrepMembranes()
        {
            var plane = new PlaneSurface(Plane.WorldXY, new Interval(0, 1), new Interval(0, 1));
            var mesh = new Mesh();
            mesh.Vertices.AddVertices(new[] { A, B, new Point3d(1, 1, 0), new Point3d(0, 1, 0) });
            mesh.Faces.AddFace(0, 1, 2, 3);
            var membranes = new ConstructMembrane().Set(0, mesh, Brep.CreateFromSurface(plane.ToNurbsSurface())).Set(3, new Vector3d(1, 1, 0));
            var model = new ConstructModel().Wire(0, membranes);
            Definition.Run(membranes, model);

            var parameter = (IGH_PreviewObject)model.Params.Output[0];
            var args = new GH_PreviewArgs();
            parameter.DrawViewportWires(args);
            parameter.DrawViewportMeshes(args);
            // Wires come first because that pass is called first. Within each pass the mesh
            // precedes the brep, matching their order on input 0.
            Assert.Equal(new[] { "DrawMeshWires", "DrawBrepWires", "DrawMeshShaded", "DrawBrepShaded" }, args.Display.Drawn.Select(o => o.Call));
            // This corner lies off the x axis, so it shows the box spans the membranes in y as
            // well.
            Assert.True(parameter.ClippingBox.Contains(new Point3d(1, 1, 0)));
        }

        [Fact]
        public void AHiddenParameterDrawsNothing()
        {
            var parameter = (IGH_PreviewObject)Solved().Solver.Params.Output[0];
            // Hiding must silence both the wires pass and the meshes pass, so both are still
            // called below.
            parameter.Hidden = true;
            var args = new GH_PreviewArgs();
            parameter.DrawViewportWires(args);
            parameter.DrawViewportMeshes(args);
            Assert.Empty(args.Display.Drawn);
        }

        [Fact]
        public void BakingAnElementParameterAddsACurveForEachTruss()
        {
            var doc = new RhinoDoc();
            var ids = new List<Guid>();
            ((IGH_BakeAwareObject)Solved().Truss.Params.Output[0]).BakeGeometry(doc, ids);

            // There is one baked object per truss line, and each returned id must resolve in the
            // document to a curve.
            Assert.Equal(3, ids.Count);
            Assert.All(ids, o => Assert.IsAssignableFrom<Curve>(doc.Objects.Find(o)));
        }

        [Fact]
        public void BakingAModelParameterAddsOnlyElementsWithGeometry()
        {
            var doc = new RhinoDoc();
            var ids = new List<Guid>();
            ((IGH_BakeAwareObject)Solved().Model.Params.Output[0]).BakeGeometry(doc, ids);

            // The model also holds the two supports and the load, yet the document gains only the
            // three bar curves, so those nodal items bake nothing.
            Assert.Equal(3, ids.Count);
            Assert.Equal(3, doc.Objects.Count);
        }
    }
}
