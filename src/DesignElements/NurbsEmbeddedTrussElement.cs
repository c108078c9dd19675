/*
 * Models a truss embedded in a NURBS surface. A curve in the surface's (u, v) parameter plane is
 * integrated once at creation. Its integration points, grouped by knot span, each become a
 * TrussIga objective on the surface's control-mesh nodes for that span. Each point's
 * shape-function matrix holds the basis values and their derivative along the curve. The surface
 * entity comes from the builder and its control mesh is reused. After a solve the surface is
 * updated at most once per timestamp and the displayed curve is tessellated again on the new
 * surface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EQlib.Geometry;
using EQlib.Integration;
using EQlib.Nurbs;
using EQlib.Objectives;
using Rhino.Geometry;

namespace EQlib.DesignElements
{
    /// <summary>
    /// A truss along a curve in the parameter plane of a NURBS surface, whose control points are its
    /// nodes: a TrussIga for each piece of the curve in one knot span. The surface is identified by
    /// itself, as a membrane on its face identifies it, so both share its control points. After a
    /// solve the curve lies on the solved surface.
    /// </summary>
    public class NurbsEmbeddedTrussElement : DesignElement
    {
        /// <summary>
        /// The constructor computes Curve at once, so the element has geometry and a bounding box
        /// before any build phase runs.
        /// </summary>
        private NurbsEmbeddedTrussElement(Guid id, HashSet<string> tags, NurbsCurve trimCurve,
            NurbsSurfaceEntity nurbsSurfaceEntity, List<CurveOnSurfaceIntegrator.IntegrationPoint> integrationPoints,
            double area, double youngsModulus, double prestress, Truss.Strategies strategy, double tolerance)
            : base(id, tags)
        {
            TrimCurve = trimCurve;
            NurbsSurfaceEntity = nurbsSurfaceEntity;
            IntegrationPoints = integrationPoints;
            Area = area;
            YoungsModulus = youngsModulus;
            Prestress = prestress;
            Strategy = strategy;
            Tolerance = tolerance;
            // Needs NurbsSurfaceEntity and Tolerance, so it must come after they are assigned.
            UpdateCurve();
        }

        public static NurbsEmbeddedTrussElement Create(NurbsCurve trimCurve, NurbsSurface surface, double area,
            double youngsModulus, double prestress, Truss.Strategies strategy, double tolerance)
        {
            // A copy, since the integrator makes the curve three dimensional.
            var curve = (NurbsCurve)trimCurve.Duplicate();
            var entity = new NurbsSurfaceEntity(ComponentID.Create(ComponentTypes.None, surface, 0), surface);
            // Integration runs only here; Duplicate passes the same list on, so copies share the
            // points and never integrate again.
            var integrationPoints = CurveOnSurfaceIntegrator.Compute(surface, curve, tolerance).ToList();
            return new NurbsEmbeddedTrussElement(Guid.NewGuid(), new HashSet<string>(), curve, entity, integrationPoints,
                area, youngsModulus, prestress, strategy, tolerance);
        }

        public NurbsCurve TrimCurve { get; }
        public NurbsSurfaceEntity NurbsSurfaceEntity { get; private set; }
        public List<CurveOnSurfaceIntegrator.IntegrationPoint> IntegrationPoints { get; }
        public double Area { get; }
        public double YoungsModulus { get; }
        public double Prestress { get; }
        public Truss.Strategies Strategy { get; }
        public double Tolerance { get; }
        public ControlMesh ControlMesh { get; private set; }
        public PolylineCurve Curve { get; private set; }

        public override DesignElement Duplicate()
        {
            return new NurbsEmbeddedTrussElement(ID, Tags, TrimCurve, NurbsSurfaceEntity, IntegrationPoints, Area,
                YoungsModulus, Prestress, Strategy, Tolerance);
        }

        protected override void OnCollectGeometries(ModelBuilder builder)
        {
            NurbsSurfaceEntity = builder.GetOrAddGeometry(NurbsSurfaceEntity);
        }

        protected override void OnCreateControlMesh(ModelBuilder builder)
        {
            ControlMesh = builder.GetOrAddControlMesh(NurbsSurfaceEntity);
        }

        /// <summary>
        /// Row 0 of each point's shape functions is N, row 1 the tangent N_u·du/dt + N_v·dv/dt.
        /// </summary>
        protected override void OnCreateObjectivesAndConstraints(ModelBuilder builder)
        {
            var surface = NurbsSurfaceEntity.Value;
            int degreeU = surface.Degree(0), degreeV = surface.Degree(1);
            var knotsU = KnotVector.Create(degreeU, surface.KnotsU);
            var knotsV = KnotVector.Create(degreeV, surface.KnotsV);
            var values = NurbsSurfaceShapeFunction.Create(degreeU, degreeV, 1);

            // Each group becomes one TrussIga objective, so a curve crossing three spans gives
            // three objectives.
            foreach (var span in IntegrationPoints.GroupBy(o => o.Span))
            {
                var first = span.First();
                // All points of a group lie in one span, so the first point's u and v fix the span
                // indices passed to NonzeroNodes for the whole group.
                var nodes = NurbsUtility.NonzeroNodes(ControlMesh, knotsU, knotsV, knotsU.UpperSpan(first.U), knotsV.UpperSpan(first.V));
                // The last argument is true only under the UpdatedReference strategy.
                var objective = new TrussIga(nodes, YoungsModulus, Area, Strategy == Truss.Strategies.UpdatedReference);
                foreach (var pt in span)
                {
                    // Weights are passed only for rational surfaces; otherwise null is passed.
                    values.Compute(knotsU, knotsV, pt.U, pt.V, surface.IsRational ? surface.Points.GetWeight : null);
                    var n = values.DuplicateValues();
                    // For example, with N_u = 0.5, N_v = -0.2, du/dt = 2 and dv/dt = 1, row 1 gets
                    // 0.5·2 + (-0.2)·1 = 0.8.
                    var shapeFunctions = new MatrixX(2, n.Cols);
                    for (int i = 0; i < n.Cols; i++)
                    {
                        shapeFunctions[0, i] = n[0, i];
                        // Columns of n follow the span's nodes, so both rows line up with the
                        // nodes handed to the objective.
                        shapeFunctions[1, i] = n[1, i] * pt.DU + n[2, i] * pt.DV;
                    }
                    objective.Add(shapeFunctions, Prestress, pt.Weight);
                }
                // An objective is added only after all of its span's points have been added to it.
                builder.AddObjective(objective);
            }
        }

        protected override void OnAfterSolve(Model model)
        {
            // The surface is rewritten from the control mesh at most once per model timestamp.
            if (NurbsSurfaceEntity.Timestamp != model.Timestamp)
            {
                NurbsSurfaceEntity.Update(ControlMesh);
                NurbsSurfaceEntity.Timestamp = model.Timestamp;
            }
            // Tessellated again after the update, so the drawn and baked curve follows the solved
            // surface.
            UpdateCurve();
        }

        private void UpdateCurve()
        {
            // The polyline comes from tessellating the trim curve mapped onto the current surface
            // at the stored tolerance; the bounding box is taken from that polyline.
            Curve = new PolylineCurve(CurveOnSurface.Create(NurbsSurfaceEntity.Value, TrimCurve).Tessellation(Tolerance).Select(o => o.Point));
            BoundingBox = Curve.GetBoundingBox(false);
        }

        public override void DrawWires(DrawWiresArgs e)
        {
            e.Pipeline.DrawCurve(Curve, e.Color, e.Thickness);
        }

        public override void Bake(BakeArgs e)
        {
            e.AddObject(Curve);
        }

        public override IEnumerable<GeometryBase> ExtractGeometry(ExtractGeometryArgs e)
        {
            yield return Curve.DuplicateCurve();
        }
    }
}
