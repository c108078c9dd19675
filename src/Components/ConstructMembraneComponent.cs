/*
 * Turns one Brep into membrane design elements, one for each face of the Brep. SolveInstance reads
 * the geometry, the thickness, the optional material and the optional surface prestress. It then
 * dispatches on the object type and passes a lazily built sequence to the list output. Material
 * and prestress fall back to zero values when they are not supplied.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;

using Rhino.Geometry;
using Rhino.DocObjects;

using EQlib;
using EQlib.Plugin.Parameters;
using EQlib.DesignElements;
using EQlib.Objectives;

namespace EQlib.Components
{
    public class ConstructMembraneComponent : GH_Component
    {
        public override Guid ComponentGuid => new Guid("{258B31DE-E28B-408C-84DB-7125EF9ACAA4}");

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        public ConstructMembraneComponent() : base("eq Membrane", "Membrane", "", "EQ", "3 | Elements") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "", GH_ParamAccess.item);
            // The thickness defaults to 1, so an unconnected input still yields elements.
            pManager.AddNumberParameter("Thickness", "T", "", GH_ParamAccess.item, 1);
            pManager.AddParameter(new MaterialParameter(), "Material", "M", "", GH_ParamAccess.item);
            pManager.AddParameter(new SurfacePrestressParameter(), "Prestress", "P", "", GH_ParamAccess.item);

            // Only material and prestress are optional. The GetData results for them are ignored,
            // so the zero values set in SolveInstance remain when nothing is supplied.
            pManager[2].Optional = true;
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new ElementParameter(), "Element", "E", "", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GeometryBase geometry = null; 
            var thickness = 0.0;
            var material = IsotropicMaterial.Zero;
            var prestress = Vector3.Zero;

            // Geometry and thickness are required. Returning early leaves the output empty for
            // this iteration.
            if (!DA.GetData(0, ref geometry))
                return;
            
            if (!DA.GetData(1, ref thickness))
                return;
            
            DA.GetData(2, ref material);
            DA.GetData(3, ref prestress);

            var tolerance = DocumentTolerance();

            IEnumerable<DesignElement> elements;

            // Only Brep input is accepted; any other object type throws.
            switch (geometry.ObjectType)
            {
                case ObjectType.Brep:
                    elements = CreateElements((Brep)geometry, thickness, material, prestress, tolerance);
                    break;

                default:
                    throw new Exception();
            }

            DA.SetDataList(0, elements);
        }

        /// <summary>
        /// This is a lazy iterator: elements are created while SetDataList enumerates them, one per
        /// face in face order. Each element takes Young's modulus and Poisson's ratio from the
        /// material and uses the standard strategy. A Brep with no faces yields no elements.
        /// </summary>
        private IEnumerable<DesignElement> CreateElements(Brep geometry, double thickness, IsotropicMaterial material, Vector3 prestress, double tolerance)
        {
            foreach (var face in geometry.Faces)
            {
                // Each id starts from the Brep with major type None and index 0, then takes the
                // face index as its Member minor part. Elements from one Brep therefore differ
                // only in that face index, for example 0, 1 and 2 for a three-face Brep.
                var element = MembraneNurbsElement.Create(new Entity<BrepFace>(ComponentID.Create(ComponentTypes.None, geometry, 0).WithMinor(ComponentTypes.Member, (uint)face.FaceIndex), face), thickness, material.YoungsModulus, material.PoissonsRatio,
                    prestress, Strategies.Standard);

                yield return element;
            }
        }
    }
}
