/*
 * Grasshopper component that turns one point and one vector into a nodal load design element.
 * SolveInstance reads both inputs, stops without output if either is missing, casts both to
 * Vector3 and passes them to LoadNodeElement.Create, returning the element as a single item.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace EQlib.Plugin.Components
{
public class ConstructLoadNode : GH_Component
{
    #region Methods

    public ConstructLoadNode()
      : base("eq Nodal Load", "Load", "", "EQ", "1 | Elements")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Location", "P", "", GH_ParamAccess.item);
      pManager.AddVectorParameter("Load", "F", "", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new Parameters.ElementParameter(), "Element", "E", "", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var p = default(Point3d);
      var load = default(Vector3d);

      if (!DA.GetData(0, ref p))
        return;

      if (!DA.GetData(1, ref load))
        return;

      // The location is cast from Point3d and the load from Vector3d, so both reach Create as the
      // same Vector3 type.
      var element = EQlib.DesignElements.LoadNodeElement.Create((Vector3)p, (Vector3)load);

      DA.SetData(0, element);
    }

    protected override System.Drawing.Bitmap Icon => Properties.Resources.eqlib_e_nodal_load;

    #endregion Methods

    #region Properties

    /// <summary>
    /// Grasshopper uses this GUID to match saved definitions to the component, so changing it
    /// breaks existing files.
    /// </summary>
    public override Guid ComponentGuid { get; } = new Guid("{90B05E07-92E8-472E-A6B7-564FA343CE50}");

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    #endregion Properties
}
}
