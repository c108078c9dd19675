/*
 * Colors a mesh of the actual surface by how far each vertex has moved from the reference surface.
 * SolveInstance meshes the actual Brep and evaluates the first surface of both Breps at each
 * vertex's parameters. The distance becomes a gray level on that vertex, and all meshes are merged
 * into the first for output.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace EQlib.Plugin.ResultComponents
{
    internal class ConstructMembrane : GH_Component
    {
        public override GH_Exposure Exposure { get; } = GH_Exposure.secondary;

        public override Guid ComponentGuid { get; } = new Guid("{48C1F469-B435-49C4-A5D2-4C17DA35B12E}");

        public ConstructMembrane() : base("eq Results", "Results", "", "EQ", "5 | Results") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddSurfaceParameter("Reference", "R", "", GH_ParamAccess.item);
            pManager.AddSurfaceParameter("Actual", "A", "", GH_ParamAccess.item);
            var settingsParam = new Grasshopper.Kernel.Parameters.Param_MeshParameters();
            // Default settings are Rhino's render-mesh quality, so the component runs without a
            // connected Settings input.
            settingsParam.SetPersistentData(new Grasshopper.Kernel.Types.GH_MeshingParameters(MeshingParameters.QualityRenderMesh));
            pManager.AddParameter(settingsParam, "Settings", "S", "Settings to be used by meshing algorithm", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "M", "", GH_ParamAccess.item);
            pManager.AddGenericParameter("Results", "R", "", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Brep referenceBrep = null;
            if (!DA.GetData(0, ref referenceBrep)) return;

            Brep actualBrep = null;
            if (!DA.GetData(1, ref actualBrep)) return;

            Grasshopper.Kernel.Types.GH_MeshingParameters settings = null;
            if(!DA.GetData(2, ref settings)) return;

            var meshes = Mesh.CreateFromBrep(actualBrep, settings.Value);

            // Both domains come from the reference surface, and the same (u,v) is evaluated on
            // both surfaces, so the result depends on their parameterizations matching.
            var udomain = referenceBrep.Surfaces[0].Domain(0);
            var vdomain = referenceBrep.Surfaces[0].Domain(1);

            foreach (var mesh in meshes)
            {
                for (int i = 0; i < mesh.Vertices.Count; i++)
                {
                    var uv = mesh.TextureCoordinates[i];

                    // Texture coordinates are treated as normalized, so with a u domain of [2,6],
                    // uv.X = 0.25 gives u = 3.
                    var u = udomain.ParameterAt(uv.X);
                    var v = vdomain.ParameterAt(uv.Y);

                    var p1 = referenceBrep.Surfaces[0].PointAt(u,v);
                    var p2 = actualBrep.Surfaces[0].PointAt(u,v);

                    // Dividing by 10 means a displacement of 10 units or more gives full intensity.
                    // For example, a move of 5 units gives 0.5, and 0.5 × 255 casts to 127.
                    var disp = Math.Min((p2-p1).Length/10, 1);

                    // Min caps disp at 1, which keeps the byte cast within 0 to 255. The three
                    // channels are equal, which gives gray, and alpha is 0.
                    mesh.VertexColors.SetColor(i, Color.FromArgb(0, (byte)(disp*255), (byte)(disp*255), (byte)(disp*255)));
                }
            }

            // Every later mesh is appended into meshes[0], the only mesh set as output.
            for (int i = 1; i < meshes.Length; i++)
            {
                meshes[0].Append(meshes[i]);
            }

            DA.SetData(0, meshes[0]);
        }
    }
}
