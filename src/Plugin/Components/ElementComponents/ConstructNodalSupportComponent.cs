/*
 * Creates one support node element at a point, with a separate fix flag for each of the X, Y and Z
 * directions. Every flag defaults to true, so an unconnected flag leaves that direction fixed.
 */
using System;
using Grasshopper.Kernel;
using EQlib.Plugin.Parameters;
using EQlib.DesignElements;
using Point3 = Rhino.Geometry.Point3d;

namespace EQlib.Plugin.Components.ElementComponents
{
    public class ConstructNodalSupportComponent : GH_Component
    {
        public override Guid ComponentGuid => new Guid("{7B9BEB90-3356-4015-B9FE-C6F362EC03E9}");
        
        public override GH_Exposure Exposure => GH_Exposure.primary;

        public ConstructNodalSupportComponent()
          : base("eq Nodal Support",
                 "Support",
                 "",
                 "EQ", "3 | Elements") {}

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Location", "P", "", GH_ParamAccess.item);
            // With the true defaults, a support is fixed in all three directions unless a flag is
            // set to false.
            pManager.AddBooleanParameter("Fix X",  "X", "", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Fix Y", "Y", "", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Fix Z", "Z", "", GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new ElementParameter(),
                                  "Element", "E", "", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var location = new Point3();
            // These false values are only placeholders. The flag inputs have defaults, so GetData
            // overwrites them.
            bool fixX = false, 
                 fixY = false,
                 fixZ = false;

            // Only the location has no default, so a missing point is the usual reason for an
            // early return.
            if (!DA.GetData(0, ref location))  return;
            if (!DA.GetData(1, ref fixX))          return;
            if (!DA.GetData(2, ref fixY))          return;
            if (!DA.GetData(3, ref fixZ))          return;

            // The flags are passed in X, Y, Z order, together with the location converted to the
            // library's Vector3.
            var element = SupportNodeElement.Create((Vector3)location, fixX, fixY, fixZ);
            
            DA.SetData(0, element);
        }
    }
}
