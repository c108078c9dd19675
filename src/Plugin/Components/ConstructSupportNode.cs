/*
 * Component that creates a nodal support element from a point and three flags that choose which of
 * the X, Y and Z directions are fixed. All three flags default to true, so a component with only a
 * point connected fixes that point in every direction. SolveInstance returns without output if any
 * input cannot be read, then casts the point to Vector3 and calls SupportNodeElement.Create.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace EQlib.Plugin.Components
{
public class ConstructSupportNode : GH_Component
{
    #region Methods

    public ConstructSupportNode()
      : base("eq Nodal Support", "Support", "", "EQ", "1 | Elements")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Location", "P", "", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Fix X", "X", "", GH_ParamAccess.item, true);
      pManager.AddBooleanParameter("Fix Y", "Y", "", GH_ParamAccess.item, true);
      pManager.AddBooleanParameter("Fix Z", "Z", "", GH_ParamAccess.item, true);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new Parameters.ElementParameter(), "Element", "E", "", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var p = default(Point3d);
      bool fx = false;
      bool fy = false;
      bool fz = false;

      if (!DA.GetData(0, ref p))
        return;

      if (!DA.GetData(1, ref fx))
        return;

      if (!DA.GetData(2, ref fy))
        return;

      if (!DA.GetData(3, ref fz))
        return;

      // The flags are passed in X, Y, Z order, matching inputs 1 to 3.
      var element = EQlib.DesignElements.SupportNodeElement.Create((Vector3)p, fx, fy, fz);

      DA.SetData(0, element);
    }

    protected override System.Drawing.Bitmap Icon => Properties.Resources.eqlib_e_nodal_support;

    #endregion Methods

    #region Properties

    public override Guid ComponentGuid { get; } = new Guid("{B081180F-02EE-437B-8B65-4EB805B4CAFA}");

    public override GH_Exposure Exposure => GH_Exposure.secondary;

    #endregion Properties
}
}
