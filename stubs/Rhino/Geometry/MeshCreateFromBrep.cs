// Stand-in for RhinoCommon's Mesh.CreateFromBrep(Brep, MeshingParameters), which the Rhino3dm
// package lacks. Each face becomes one mesh: a grid of nu x nv quads over the face's whole
// (untrimmed) domain, vertices on the face's surface, texture coordinates normalised to the
// face's domain (0..1 in u and v). Grid density from the parameters: sqrt(GridMinCount) quads per
// direction (at least 2), doubled when RefineGrid is set, raised in each direction until no edge
// of the face's middle isocurve is longer than MaximumEdgeLength (if set), and scaled down to at
// most GridMaxCount quads (if set). Trims are ignored.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry
{
    public static class MeshCreateFromBrepExtensions
    {
        extension(Mesh)
        {
            public static Mesh[] CreateFromBrep(Brep brep, MeshingParameters meshingParameters)
            {
                var meshes = new List<Mesh>();
                foreach (var face in brep.Faces)
                {
                    var n = new int[2];
                    for (int dir = 0; dir < 2; dir++)
                    {
                        n[dir] = Math.Max(2, (int)Math.Ceiling(Math.Sqrt(meshingParameters.GridMinCount))) * (meshingParameters.RefineGrid ? 2 : 1);
                        if (meshingParameters.MaximumEdgeLength > 0)
                            n[dir] = Math.Max(n[dir], (int)Math.Ceiling(face.IsoCurve(dir, face.Domain(1 - dir).Mid).GetLength() / meshingParameters.MaximumEdgeLength));
                    }
                    if (meshingParameters.GridMaxCount > 0 && n[0] * n[1] > meshingParameters.GridMaxCount)
                    {
                        double scale = Math.Sqrt((double)meshingParameters.GridMaxCount / (n[0] * n[1]));
                        for (int dir = 0; dir < 2; dir++) n[dir] = Math.Max(1, (int)(n[dir] * scale));
                    }

                    var mesh = new Mesh();
                    for (int j = 0; j <= n[1]; j++)
                    {
                        for (int i = 0; i <= n[0]; i++)
                        {
                            double s = (double)i / n[0], t = (double)j / n[1];
                            mesh.Vertices.Add(face.PointAt(face.Domain(0).ParameterAt(s), face.Domain(1).ParameterAt(t)));
                            mesh.TextureCoordinates.Add(s, t);
                        }
                    }
                    for (int j = 0; j < n[1]; j++)
                    {
                        for (int i = 0; i < n[0]; i++)
                        {
                            int k = j * (n[0] + 1) + i;
                            mesh.Faces.AddFace(k, k + 1, k + n[0] + 2, k + n[0] + 1);
                        }
                    }
                    if (face.OrientationIsReversed) mesh.Flip(true, true, true);
                    mesh.Normals.ComputeNormals();
                    meshes.Add(mesh);
                }
                return meshes.ToArray();
            }
        }
    }
}
