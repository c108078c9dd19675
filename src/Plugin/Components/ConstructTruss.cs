/*
 * Component that turns a line, a mesh or a polyline-shaped curve into truss line elements. Each
 * element gets its area from the cross section, its Young's modulus from the material, a prestress
 * and a reference length. SolveInstance fills a missing cross section with a circle of area 1.0
 * and a missing material with IsotropicMaterial.Zero, then dispatches on the geometry wrapper to
 * one of three CreateElements overloads. A line gives one element, a mesh gives one element per
 * topology edge and a polyline gives one element per segment. A reference length of 0.0 means the
 * geometric length is used, and every element uses the PK_II strategy.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace EQlib.Plugin.Components
{
using Types = Grasshopper.Kernel.Types;

public class ConstructTruss : GH_Component
{
    #region Constructors

    public ConstructTruss()
      : base("eq Truss", "Truss", "", "EQ", "1 | Elements")
    { }

    #endregion Constructors

    #region Properties

    public override Guid ComponentGuid { get; } = new Guid("{CAF65952-2950-4B6B-ACC4-417DC0B0749A}");

    public override GH_Exposure Exposure => GH_Exposure.primary;

    #endregion Properties

    #region Methods

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Geometry", "G", "", GH_ParamAccess.item);
      pManager.AddParameter(new Parameters.CrossSectionParameter(), "Cross Section", "S", "", GH_ParamAccess.item);
      pManager.AddParameter(new Parameters.MaterialParameter(), "Material", "M", "", GH_ParamAccess.item);
      pManager.AddNumberParameter("Prestress", "P", "", GH_ParamAccess.item, 0.0);
      pManager.AddNumberParameter("Reference Length", "R", "", GH_ParamAccess.item, 0.0);
      pManager[1].Optional = true;
      pManager[2].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new Parameters.ElementParameter(), "Element", "E", "", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      object ghGeo = null;
      Geometry.CrossSection crossSection = Geometry.CrossSection.CreateCircleFromArea(1.0);
      IsotropicMaterial material = null;
      double prestress = 0.0;
      double refLength = 0.0;

      if (!DA.GetData(0, ref ghGeo))
        return;

      DA.GetData(1, ref crossSection);
      DA.GetData(2, ref material);

      // Prestress and reference length have 0.0 defaults; if either still cannot be read, no
      // elements are output.
      if (!DA.GetData(3, ref prestress))
        return;

      if (!DA.GetData(4, ref refLength))
        return;

      // These fall back to the defaults if the reads above left the values null.
      crossSection ??= Geometry.CrossSection.CreateCircleFromArea(1.0);
      material ??= IsotropicMaterial.Zero;

      IEnumerable<DesignElement> elements = ghGeo switch
      {
        Types.GH_Curve ghCurve => CreateElements(ghCurve, crossSection, material, prestress, refLength),
        Types.GH_Mesh ghMesh => CreateElements(ghMesh, crossSection, material, prestress, refLength),
        Types.GH_Line ghLine => CreateElements(ghLine, crossSection, material, prestress, refLength),
        _ => throw new Exception($"The geometry type \"{ghGeo.GetType().Name}\" is not supported.")
      };

      DA.SetDataList(0, elements);
    }

    private IEnumerable<DesignElement> CreateElements(Types.GH_Line ghLine, Geometry.CrossSection crossSection, IsotropicMaterial material, double prestress, double refLength)
    {
      var line = ghLine.Value;
      
      // The line gets a new ID on every call instead of one derived from its wrapper, unlike in
      // the mesh case.
      var id = ComponentID.CreateNew();

      // A value of 0.0 selects the line's own length. For example, a line of length 3.0 gets l =
      // 3.0 when refLength is 0.0 and l = 2.5 when refLength is 2.5.
      var l = refLength == 0.0 ? line.Length : refLength;

      var curve = new LineCurve(line);
      var entity = new Entity<LineCurve>(id, curve);

      yield return DesignElements.TrussLineElement.Create(entity, material.YoungsModulus, crossSection.Area, prestress, l, Objectives.TrussLine.Strategies.PK_II);
    }

    private IEnumerable<DesignElement> CreateElements(Types.GH_Mesh ghMesh, Geometry.CrossSection crossSection, IsotropicMaterial material, double prestress, double refLength)
    {
      var mesh = ghMesh.Value;
      var meshId = Utility.ID(ghMesh);

      // Topology edges are used so that an edge shared by two faces yields one truss, not two.
      for (var i = 0; i < mesh.TopologyEdges.Count; i++)
      {
        var line = mesh.TopologyEdges.EdgeLine(i);
        
        // A minor ID of type Element with the edge index keeps each edge distinct under the mesh's
        // ID.
        var id = meshId.WithMinor(ComponentTypes.Element, (uint)i);
        
        // A nonzero refLength is given unchanged to every edge; it is not scaled the way it is for
        // polylines.
        var l = refLength == 0.0 ? line.Length : refLength;

        var curve = new LineCurve(line);
        var entity = new Entity<LineCurve>(id, curve);

        yield return DesignElements.TrussLineElement.Create(entity, material.YoungsModulus, crossSection.Area, prestress, l, Objectives.TrussLine.Strategies.PK_II);
      }
    }
    
    private IEnumerable<DesignElement> CreateElements(Types.GH_Curve ghCurve, Geometry.CrossSection crossSection, IsotropicMaterial material, double prestress, double refLength)
    {
      // Only curves that convert to a polyline are accepted. Any other curve throws an exception
      // with no message.
      if (ghCurve.Value.TryGetPolyline(out var polyline))
      {
        // A nonzero refLength is the target total length, shared out in proportion to segment
        // length. For segments of 1.0 and 3.0 (total 4.0) and a refLength of 2.0, the factor is
        // 0.5 and the lengths become 0.5 and 1.5.
        var lengthFactor = refLength == 0.0 ? 1.0 : refLength / polyline.Length;

        foreach (var line in polyline.GetSegments())
        {
          var l = line.Length * lengthFactor;

          // Each segment gets a new ID, not one derived from the curve wrapper.
          var id = ComponentID.CreateNew();

          var curve = new LineCurve(line);
          var entity = new Entity<LineCurve>(id, curve);

          yield return DesignElements.TrussLineElement.Create(entity, material.YoungsModulus, crossSection.Area, prestress, l, Objectives.TrussLine.Strategies.PK_II);
        }
      }
      else
      {
        throw new Exception();
      }
    }

    protected override System.Drawing.Bitmap Icon => Properties.Resources.eqlib_e_truss;

    #endregion Methods
}
}
