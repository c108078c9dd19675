/*
 * Creates one load node element from a point and a force vector. Both inputs are required and have
 * no defaults, so nothing is output until both are connected.
 */
using System;
using Grasshopper.Kernel;
using EQlib.Plugin.Parameters;         
using EQlib.DesignElements;             
using Point3 = Rhino.Geometry.Point3d;  
using Vector3d = Rhino.Geometry.Vector3d;

namespace EQlib.Plugin.Components.ElementComponents
{
    public class ConstructNodalLoadComponent : GH_Component
    {
        public override Guid ComponentGuid => new Guid("{FF051CF7-C9DC-47C4-8648-4104B61B478C}");
        
        public override GH_Exposure Exposure => GH_Exposure.primary;

        public ConstructNodalLoadComponent()
          : base("eq Nodal Load",
                 "Load",
                 "",
                 "EQ", "3 | Elements") {}

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter    ("Location", "P", "", GH_ParamAccess.item);
            pManager.AddVectorParameter   ("Load",     "F", "", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new ElementParameter(),
                                  "Element", "E", "", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var location = new Point3();
            var load = new Vector3d();

            if (!DA.GetData(0, ref location))  return;
            if (!DA.GetData(1, ref load))      return;

            // The Rhino point and vector are converted explicitly to the library's Vector3 type.
            // The location is therefore held as a vector, in the same form as the load.
            var element = LoadNodeElement.Create((Vector3)location, (Vector3)load);
            
            DA.SetData(0, element);
        }
    }
}
