/*
 * Grasshopper component that builds membrane design elements from a mesh or a Brep, a thickness,
 * an optional material and an optional prestress. SolveInstance reads the inputs, falls back to
 * IsotropicMaterial.Zero for a missing material and dispatches on the geometry wrapper to one of
 * two CreateElements overloads. A mesh gives one MembraneMeshElement and a Brep gives one
 * MembraneNurbsElement per face. The Strategy property is passed to every element, and its setter
 * refreshes the canvas Message label through UpdateMessage.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace EQlib.Plugin.Components
{
using Types = Grasshopper.Kernel.Types;

public class ConstructMembrane : GH_Component
{
    #region Fields

    /// <summary>
    /// Backing field for Strategy; it is written only through the property setter, which keeps the
    /// Message label in step.
    /// </summary>
    private Strategies _strategy;

    #endregion Fields

    #region Constructors

    public ConstructMembrane()
      : base("eq Membrane", "Membrane", "", "EQ", "1 | Elements")
    {
      // Sets the label for the initial strategy so the canvas shows it before any change.
      UpdateMessage();
    }

    #endregion Constructors

    #region Properties

    public override Guid ComponentGuid { get; } = new Guid("{CB951DC4-3202-440D-9BB7-2661C4190CE4}");

    public override GH_Exposure Exposure => GH_Exposure.primary;

    public Strategies Strategy
    {
      get => _strategy;
      set
      {
        _strategy = value;
        UpdateMessage();
      }
    }

    #endregion Properties

    #region Methods

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Geometry", "G", "", GH_ParamAccess.item);
      pManager.AddNumberParameter("Thickness", "t", "", GH_ParamAccess.item, 1.0);
      pManager.AddParameter(new Parameters.MaterialParameter(), "Material", "M", "", GH_ParamAccess.item);
      pManager.AddParameter(new Parameters.SurfacePrestressParameter(), "Prestress", "P", "", GH_ParamAccess.item);
      // Material and prestress may be left unconnected; SolveInstance then keeps its own defaults
      // for them.
      pManager[2].Optional = true;
      pManager[3].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new Parameters.ElementParameter(), "Element", "E", "", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      object ghGeo = null;
      double t = 0.0;
      IsotropicMaterial mat = null;
      Vector3 n = Vector3.Zero;

      if (!DA.GetData(0, ref ghGeo))
        return;

      if (!DA.GetData(1, ref t))
        return;

      // The return values are ignored because both inputs are optional; when nothing is supplied,
      // the values set above are kept.
      DA.GetData(2, ref mat);
      DA.GetData(3, ref n);
      mat ??= IsotropicMaterial.Zero;

      // Dispatch is by Grasshopper wrapper type; any other wrapper throws, and Grasshopper shows
      // the message as a runtime error on the component.
      IEnumerable<DesignElement> elements = ghGeo switch
      {
        Types.GH_Mesh ghMesh => CreateElements(ghMesh, mat, t, n),
        Types.GH_Brep ghBrep => CreateElements(ghBrep, mat, t, n),
        _ => throw new Exception($"The geometry type \"{ghGeo.GetType().Name}\" is not supported.")
      };

      DA.SetDataList(0, elements);
    }

    /// <summary>
    /// This is an iterator, so the element is created only when SetDataList enumerates the result.
    /// The mesh keeps the ID derived from its wrapper.
    /// </summary>
    private IEnumerable<DesignElement> CreateElements(Types.GH_Mesh ghMesh, IsotropicMaterial material, double thickness, Vector3 prestress)
    {
      var mesh = ghMesh.Value;
      var meshId = Utility.ID(ghMesh);

      var entity = new Entity<Mesh>(meshId, mesh);
      yield return DesignElements.MembraneMeshElement.Create(entity, material.YoungsModulus, material.PoissonsRatio, thickness, prestress, Strategy);
    }

    private IEnumerable<DesignElement> CreateElements(Types.GH_Brep ghBrep, IsotropicMaterial material, double thickness, Vector3 prestress)
    {
      var brep = ghBrep.Value;
      var brepId = Utility.ID(ghBrep);
      foreach (var face in brep.Faces)
      {
        // Each face gets a Member minor ID made from the Brep's ID and the face index, so faces of
        // one Brep stay distinct; face 2 gets minor index 2.
        var entity = new Entity<BrepFace>(brepId.WithMinor(ComponentTypes.Member, (uint)face.FaceIndex), face);
        yield return DesignElements.MembraneNurbsElement.Create(entity, thickness, material.YoungsModulus, material.PoissonsRatio, prestress, Strategy);
      }
    }

    /// <summary>
    /// Maps the strategy to the canvas label. Standard clears the label, and any unlisted value
    /// keeps the current one.
    /// </summary>
    private void UpdateMessage()
    {
      Message = Strategy switch
      {
        Strategies.Standard => null,
        Strategies.URS => "URS",
        Strategies.VaReS => "VaReS",
        _ => Message
      };
    }

    protected override System.Drawing.Bitmap Icon => Properties.Resources.eqlib_e_membrane;

    #endregion Methods
}
}
