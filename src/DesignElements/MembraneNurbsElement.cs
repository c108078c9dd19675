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
    /// A membrane on a Brep face: the control points of the face's NURBS surface are its nodes, and
    /// each knot span the face covers is a MembraneIga on its integration points. After a solve the
    /// face lies on the solved surface, its trims kept.
    /// </summary>
    public class MembraneNurbsElement : DesignElement
    {
        private Dictionary<(int Row, int Col), MembraneIga> _objectives;

        private MembraneNurbsElement(Guid id, HashSet<string> tags, BrepFace face, NurbsSurfaceEntity nurbsSurfaceEntity,
            double thickness, double youngsModulus, double poissonsRatio, Vector3 prestress, Strategies strategy)
            : base(id, tags)
        {
            Face = face;
            NurbsSurfaceEntity = nurbsSurfaceEntity;
            Thickness = thickness;
            YoungsModulus = youngsModulus;
            PoissonsRatio = poissonsRatio;
            Prestress = prestress;
            Strategy = strategy;
            BoundingBox = face.GetBoundingBox(false);
        }

        /// <summary>
        /// The surface is identified by the face's own surface, as an edge truss of the face
        /// identifies it, so both share its control points.
        /// </summary>
        public static MembraneNurbsElement Create(Entity<BrepFace> entity, double thickness, double youngsModulus,
            double poissonsRatio, Vector3 prestress, Strategies strategy)
        {
            var surface = (NurbsSurface)entity.Value.UnderlyingSurface();
            var surfaceEntity = new NurbsSurfaceEntity(ComponentID.Create(ComponentTypes.None, surface, 0), surface);
            return new MembraneNurbsElement(Guid.NewGuid(), new HashSet<string>(), entity.Value.DuplicateFace(false).Faces[0],
                surfaceEntity, thickness, youngsModulus, poissonsRatio, prestress, strategy);
        }

        public BrepFace Face { get; private set; }
        public NurbsSurfaceEntity NurbsSurfaceEntity { get; private set; }
        public double Thickness { get; }
        public double YoungsModulus { get; }
        public double PoissonsRatio { get; }
        public Vector3 Prestress { get; }
        public Strategies Strategy { get; }
        public ControlMesh ControlMesh { get; private set; }

        public override DesignElement Duplicate()
        {
            return new MembraneNurbsElement(ID, Tags, Face, NurbsSurfaceEntity, Thickness, YoungsModulus, PoissonsRatio,
                Prestress, Strategy);
        }

        protected override void OnCollectGeometries(ModelBuilder builder)
        {
            NurbsSurfaceEntity = builder.GetOrAddGeometry(NurbsSurfaceEntity);
        }

        protected override void OnCreateControlMesh(ModelBuilder builder)
        {
            ControlMesh = builder.GetOrAddControlMesh(NurbsSurfaceEntity);
        }

        protected override void OnCreateObjectivesAndConstraints(ModelBuilder builder)
        {
            _objectives = new();
            SetReference(builder.AbsoluteTolerance);
            builder.AddObjectives(_objectives.Values.ToList());
        }

        /// <summary>
        /// Gives the objective of each knot span the face covers its integration points anew, with
        /// the current geometry as their reference; makes the objectives on the first call.
        /// </summary>
        private void SetReference(double tolerance)
        {
            var surface = NurbsSurfaceEntity.Value;
            int degreeU = surface.Degree(0), degreeV = surface.Degree(1);
            var knotsU = KnotVector.Create(degreeU, surface.KnotsU);
            var knotsV = KnotVector.Create(degreeV, surface.KnotsV);
            var values = NurbsSurfaceShapeFunction.Create(degreeU, degreeV, 1);

            foreach (var (row, col, integrations) in SurfaceIntegrator.ComputeGrouped(Face, tolerance))
            {
                if (!_objectives.TryGetValue((row, col), out var objective))
                {
                    objective = new MembraneIga(NurbsUtility.NonzeroNodes(ControlMesh, knotsU, knotsV, row, col), YoungsModulus,
                        PoissonsRatio, Thickness, Strategy == Strategies.URS);
                    _objectives.Add((row, col), objective);
                }
                objective.Clear();
                foreach (var pt in integrations)
                {
                    values.Compute(knotsU, knotsV, pt.U, pt.V, surface.IsRational ? surface.Points.GetWeight : null);
                    objective.Add(values.DuplicateValues(), pt.Weight, Prestress);
                }
            }
        }

        protected override void OnAfterSolve(Model model)
        {
            if (NurbsSurfaceEntity.Timestamp != model.Timestamp)
            {
                NurbsSurfaceEntity.Update(ControlMesh);
                NurbsSurfaceEntity.Timestamp = model.Timestamp;
            }
            // A copy of the face on the solved surface: the geometry package writes the control
            // points through to the copy's surface; its edges and vertices follow the trims.
            var brep = Face.DuplicateFace(false);
            var surface = (NurbsSurface)brep.Faces[0].UnderlyingSurface();
            var solved = NurbsSurfaceEntity.Value.Points;
            for (int u = 0; u < solved.CountU; u++)
            {
                for (int v = 0; v < solved.CountV; v++)
                    surface.Points.SetControlPoint(u, v, solved.GetControlPoint(u, v));
            }
            foreach (var edge in brep.Edges)
            {
                var trim = brep.Trims[edge.TrimIndices()[0]];
                var points = CurveOnSurface.Create(surface, trim.TrimCurve).Tessellation(model.Settings.AbsoluteTolerance).Select(o => o.Point);
                edge.SetEdgeCurve(brep.AddEdgeCurve(new PolylineCurve(trim.IsReversed() ? points.Reverse() : points)));
                edge.StartVertex.Location = edge.PointAtStart;
                edge.EndVertex.Location = edge.PointAtEnd;
            }
            brep.Compact();
            Face = brep.Faces[0];
            BoundingBox = Face.GetBoundingBox(false);
            if (Strategy == Strategies.VaReS)
                SetReference(model.Settings.AbsoluteTolerance);
        }

        public override void DrawWires(DrawWiresArgs e)
        {
            e.Pipeline.DrawBrepWires(Face.Brep, e.Color, e.Thickness);
        }

        public override void DrawMeshes(DrawMeshesArgs e)
        {
            e.Pipeline.DrawBrepShaded(Face.Brep, e.Material);
        }

        public override void Bake(BakeArgs e)
        {
            e.AddObject(Face.Brep);
        }

        public override IEnumerable<GeometryBase> ExtractGeometry(ExtractGeometryArgs e)
        {
            yield return Face.Brep.DuplicateBrep();
        }
    }
}
