/*
 * A design element for a straight truss bar. It wraps its line in a LineCurveEntity, which the
 * model builder may swap for a shared instance, and builds a control mesh from that line. It then
 * adds a TrussLine objective between the mesh's first two points, using stiffness, area, prestress
 * and reference length. After a solve it writes the moved points back into the line and refreshes
 * its bounding box. OnCreateControlMesh must run before OnCreateObjectivesAndConstraints, which
 * reads ControlMesh.
 */
using System;
using System.Collections.Generic;
using EQlib.Objectives;
using Rhino.Geometry;

namespace EQlib.DesignElements
{
    /// <summary>
    /// A straight bar between the line's end nodes, which it shares by location with touching
    /// elements; after a solve the line follows its nodes.
    /// </summary>
    public class TrussLineElement : DesignElement
    {
        private TrussLineElement(Guid id, HashSet<string> tags, LineCurveEntity lineCurveEntity, double youngsModulus,
            double area, double prestress, double refLength, TrussLine.Strategies strategy)
            : base(id, tags)
        {
            LineCurveEntity = lineCurveEntity;
            YoungsModulus = youngsModulus;
            Area = area;
            Prestress = prestress;
            RefLength = refLength;
            Strategy = strategy;
            // Computed from the line as given, so it holds before any solve; OnAfterSolve
            // recomputes it.
            BoundingBox = lineCurveEntity.Value.GetBoundingBox(false);
        }

        public static TrussLineElement Create(Entity<LineCurve> lineCurveEntity, double youngsModulus, double area,
            double prestress, double refLength, TrussLine.Strategies strategy)
        {
            // The given entity's ID and value are wrapped as a LineCurveEntity; the element itself
            // gets a new ID and no tags.
            var entity = new LineCurveEntity(lineCurveEntity.ID, lineCurveEntity.Value);
            return new TrussLineElement(Guid.NewGuid(), new HashSet<string>(), entity, youngsModulus, area, prestress,
                refLength, strategy);
        }

        public LineCurveEntity LineCurveEntity { get; private set; }
        public double YoungsModulus { get; }
        public double Area { get; }
        public double Prestress { get; }
        public double RefLength { get; }
        public TrussLine.Strategies Strategy { get; }
        public ControlMesh ControlMesh { get; private set; }

        public override DesignElement Duplicate()
        {
            // Keeps the ID and passes on the same Tags set and LineCurveEntity instance.
            return new TrussLineElement(ID, Tags, LineCurveEntity, YoungsModulus, Area, Prestress, RefLength, Strategy);
        }

        protected override void OnCollectGeometries(ModelBuilder builder)
        {
            // The builder may return an entity already added by another element, which this
            // element then shares.
            LineCurveEntity = builder.GetOrAddGeometry(LineCurveEntity);
        }

        protected override void OnCreateControlMesh(ModelBuilder builder)
        {
            ControlMesh = builder.GetOrAddControlMesh(LineCurveEntity, true);
        }

        protected override void OnCreateObjectivesAndConstraints(ModelBuilder builder)
        {
            // Indices 0 and 1 assume the control mesh built from the line has its two end points
            // there.
            builder.AddObjective(new TrussLine(ControlMesh[0], ControlMesh[1], YoungsModulus, Area, Prestress, RefLength, false));
        }

        protected override void OnAfterSolve(Model model)
        {
            // Only the first element that reaches a shared entity in a solve updates it; the
            // bounding box is still refreshed for every element.
            if (LineCurveEntity.Timestamp != model.Timestamp)
            {
                LineCurveEntity.Update(ControlMesh);
                LineCurveEntity.Timestamp = model.Timestamp;
            }
            BoundingBox = LineCurveEntity.Value.GetBoundingBox(false);
        }

        public override void DrawWires(DrawWiresArgs e)
        {
            e.Pipeline.DrawCurve(LineCurveEntity.Value, e.Color, e.Thickness);
        }

        public override void Bake(BakeArgs e)
        {
            e.AddObject(LineCurveEntity.Value);
        }

        public override IEnumerable<GeometryBase> ExtractGeometry(ExtractGeometryArgs e)
        {
            // A copy is returned so callers cannot change the shared entity's curve.
            yield return LineCurveEntity.Value.DuplicateCurve();
        }
    }
}
