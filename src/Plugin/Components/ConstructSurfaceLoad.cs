/*
 * Component that builds a surface load element from a mesh and a load vector. SolveInstance reads
 * both inputs, accepts only a mesh wrapper, and passes the mesh, the vector cast to Vector3 and
 * the current Strategy to LoadMeshElement.Create. Setting Strategy updates the canvas Message
 * label through UpdateMessage.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace EQlib.Plugin.Components
{
using Types = Grasshopper.Kernel.Types;

public class ConstructSurfaceLoad : GH_Component
{
    #region Fields

    private Strategies _strategy;

    #endregion Fields

    #region Constructors

    public ConstructSurfaceLoad()
      : base("eq Surface Load", "Load", "", "EQ", "1 | Elements")
    {
      // Sets the label for the initial strategy so the canvas shows it from the start.
      UpdateMessage();
    }

    #endregion Constructors

    #region Properties

    public override Guid ComponentGuid { get; } = new Guid("{59EE5E11-C3D9-45FE-8A7F-E1C235F212A8}");

    public override GH_Exposure Exposure => GH_Exposure.secondary;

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
      pManager.AddVectorParameter("Load", "L", "", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new Parameters.ElementParameter(), "Element", "E", "", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      object ghGeo = null;
      var l = default(Vector3d);

      if (!DA.GetData(0, ref ghGeo))
        return;

      if (!DA.GetData(1, ref l))
        return;

      // Only GH_Mesh is handled. A Brep or any other geometry throws, and Grasshopper reports the
      // text as an error.
      var elements = ghGeo switch
      {
        Types.GH_Mesh ghMesh => CreateElements(ghMesh, (Vector3)l),
        _ => throw new Exception($"The geometry type \"{ghGeo.GetType().Name}\" is not supported.")
      };

      DA.SetDataList(0, elements);
    }
    /// <summary>
    /// This is a deferred iterator, so the single element is created when SetDataList enumerates
    /// it. The entity carries the ID derived from the mesh wrapper.
    /// </summary>
    private IEnumerable<DesignElement> CreateElements(Types.GH_Mesh ghMesh, Vector3 load)
    {
      var mesh = ghMesh.Value;
      var meshId = Utility.ID(ghMesh);

      var entity = new Entity<Mesh>(meshId, mesh);
      yield return DesignElements.LoadMeshElement.Create(entity, load, Strategy);
    }

    /// <summary>
    /// Standard clears the label, URS and VaReS show their names, and any other value leaves the
    /// label unchanged.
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

    protected override System.Drawing.Bitmap Icon => Properties.Resources.eqlib_e_surface_load;

    #endregion Methods
}
}
