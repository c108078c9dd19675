// Stand-in for RhinoCommon's display pipeline (Rhino's viewport renderer), which the Rhino3dm
// package lacks. It draws nothing: it records what it is asked to draw, so a caller can see it.
using System.Collections.Generic;
using System.Drawing;
using Rhino.Geometry;

namespace Rhino.Display
{
    public class DisplayMaterial
    {
        public DisplayMaterial() { }

        public DisplayMaterial(Color diffuse) { Diffuse = diffuse; }

        public Color Diffuse { get; set; } = Color.White;
    }

    public class DisplayPipeline
    {
        /// <summary>Each draw call as (what was drawn, the geometry).</summary>
        public List<(string Call, object Geometry)> Drawn { get; } = new();

        private void Record(string call, object geometry) => Drawn.Add((call, geometry));

        public void DrawLine(Line line, Color color, int thickness) => Record(nameof(DrawLine), line);

        public void DrawCurve(Curve curve, Color color, int thickness) => Record(nameof(DrawCurve), curve);

        public void DrawCurve(Curve curve, Color color) => Record(nameof(DrawCurve), curve);

        public void DrawPoint(Point3d point, Color color) => Record(nameof(DrawPoint), point);

        public void DrawMeshWires(Mesh mesh, Color color, int thickness) => Record(nameof(DrawMeshWires), mesh);

        public void DrawMeshWires(Mesh mesh, Color color) => Record(nameof(DrawMeshWires), mesh);

        public void DrawMeshShaded(Mesh mesh, DisplayMaterial material) => Record(nameof(DrawMeshShaded), mesh);

        public void DrawBrepWires(Brep brep, Color color, int wireDensity) => Record(nameof(DrawBrepWires), brep);

        public void DrawBrepWires(Brep brep, Color color) => Record(nameof(DrawBrepWires), brep);

        public void DrawBrepShaded(Brep brep, DisplayMaterial material) => Record(nameof(DrawBrepShaded), brep);

        public void DrawSurface(Surface surface, Color color, int wireDensity) => Record(nameof(DrawSurface), surface);
    }
}
