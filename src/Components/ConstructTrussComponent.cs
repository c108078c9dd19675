/*
 * Builds truss design elements from a curve or a Brep. A curve gives one straight truss using the
 * PK_II strategy. A Brep gives one embedded truss for each edge that has a single trim, following
 * that trim curve on the face's NURBS surface. SolveInstance fills in defaults for a missing cross
 * section or material, then dispatches by object type through the CreateElements overloads.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;

using Rhino.Geometry;
using Rhino.DocObjects;

using EQlib.Plugin.Parameters;
using EQlib.DesignElements;
using EQlib.Geometry;
using EQlib.Objectives;


namespace EQlib.Components
{
    public class ConstructTrussComponent : GH_Component
    {
        public override Guid ComponentGuid => new Guid("{FDBD6DB2-5478-4F9E-B24C-7E47B5A295C3}");

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        public ConstructTrussComponent() : base("eq Truss", "Truss", "", "EQ", "3 | Elements") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "", GH_ParamAccess.item);
            pManager.AddParameter(new CrossSectionParameter(), "Cross Section", "C", "", GH_ParamAccess.item);
            pManager.AddParameter(new MaterialParameter(), "Material", "M", "", GH_ParamAccess.item);
            // A reference length of 0 means the curve's own length is used; this input is applied
            // only to curve geometry.
            pManager.AddNumberParameter("Prestress", "P", "", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("Reference Length", "L", "", GH_ParamAccess.item, 0);

            // Only the cross section and the material are optional. Prestress and reference length
            // rely on their numeric defaults instead.
            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new ElementParameter(), "Element", "E", "", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GeometryBase geometry = null;
            var crossSection = CrossSection.CreateCircleFromArea(1);
            IsotropicMaterial material = null;
            var prestress = 0.0;
            var refLength = 0.0;

            if (!DA.GetData(0, ref geometry))
                return;

            DA.GetData(1, ref crossSection);
            DA.GetData(2, ref material);
            
            if (!DA.GetData(3, ref prestress))
                return;
            
            if (!DA.GetData(4, ref refLength))
                return;

            // If the input delivered a null value, the cross section falls back to a circle of
            // area 1, so crossSection.Area is always defined later.
            if (crossSection == null)
                crossSection = CrossSection.CreateCircleFromArea(1);
            
            // A missing material becomes IsotropicMaterial.Zero, so reading YoungsModulus later
            // does not hit null.
            if (material == null)
                material = IsotropicMaterial.Zero;

            IEnumerable<DesignElement> elements;

            switch (geometry.ObjectType)
            {
                case ObjectType.Curve:
                    elements = CreateElements((Curve)geometry, crossSection, material, prestress, refLength);
                    break;

                case ObjectType.Brep:
                    elements = CreateElements((Brep)geometry, crossSection, material, prestress);
                    break;

                default:
                    throw new Exception();
            }

            DA.SetDataList(0, elements);
        }

        private IEnumerable<DesignElement> CreateElements(Curve geometry, CrossSection crossSection, IsotropicMaterial material,
           double prestress, double refLength)
        {
            // The curve overload dispatches on the runtime type. A LineCurve is handled directly,
            // and a NurbsCurve only if it reduces to a straight line. Every other curve type
            // throws.
            return (geometry) switch
            {
                LineCurve l   => CreateElements(l, crossSection, material, prestress, refLength),
                NurbsCurve nc => CreateElements(nc, crossSection, material, prestress, refLength),
                _             => throw new Exception(),
            };
        }

        private IEnumerable<DesignElement> CreateElements(LineCurve geometry, CrossSection crossSection, IsotropicMaterial material,
            double prestress, double refLength)
        {
            var l = refLength == 0 ? geometry.GetLength() : refLength;

            // The id comes from ComponentID.CreateNew, not from the source geometry as in the
            // membrane and Brep paths.
            var element = TrussLineElement.Create(new Entity<LineCurve>(ComponentID.CreateNew(), geometry), material.YoungsModulus, crossSection.Area,
                prestress, l, TrussLine.Strategies.PK_II);

            yield return element;
        }

        private IEnumerable<DesignElement> CreateElements(NurbsCurve geometry, CrossSection crossSection, IsotropicMaterial material,
            double prestress, double refLength)
        {
            // Only a linear curve with exactly two control points is accepted. It is rebuilt as a
            // LineCurve from its end points, so it follows the same PK_II path. A straight curve
            // with three collinear control points still throws.
            if (geometry.IsLinear() && geometry.Points.Count == 2)
                return CreateElements(new LineCurve(geometry.PointAtStart, geometry.PointAtEnd), crossSection, material, prestress, refLength);

            throw new Exception();
        }

        /// <summary>
        /// This is a lazy iterator, so the casts and element creation run while SetDataList
        /// enumerates. No reference length is applied here.
        /// </summary>
        private IEnumerable<DesignElement> CreateElements(Brep geometry, CrossSection crossSection, IsotropicMaterial material, 
            double prestress)
        {
            var tolerance = DocumentTolerance();

            foreach (var edge in geometry.Edges)
            {
                // An edge with exactly one trim borders a single face. Edges shared by two faces
                // are skipped, so a closed Brep yields no elements.
                if (edge.TrimCount == 1)
                {
                    var trim = geometry.Trims[edge.TrimIndices()[0]];

                    // The casts require the trim curve to be a NurbsCurve and the face's
                    // underlying surface to be a NurbsSurface. Any other type throws
                    // InvalidCastException during enumeration.
                    var curve = (NurbsCurve)trim.TrimCurve;
                    var surface = (NurbsSurface)trim.Face.UnderlyingSurface();

                    var element = NurbsEmbeddedTrussElement.Create(curve, surface, crossSection.Area, material.YoungsModulus,
                        prestress, Truss.Strategies.Default, tolerance);

                    yield return element;
                }
            }
        }
    }
}
