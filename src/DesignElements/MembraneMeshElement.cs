/*
 * Builds a membrane from a Rhino mesh: each face becomes one or two MembraneTriangle objectives.
 * The corners of each triangle are the control-mesh nodes at the face's topology vertices.
 * Triangles is static and internal, and LoadMeshElement uses it to split faces the same way. The
 * build phases take the mesh entity, get its control mesh and then create the triangles. Under URS
 * each triangle is told so at creation; under VaReS every triangle is updated after each solve.
 * After a solve the mesh is rewritten from its nodes at most once per timestamp, and the bounding
 * box follows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EQlib.Objectives;
using Rhino.Geometry;

namespace EQlib.DesignElements
{
    /// <summary>
    /// A membrane of flat triangles on the mesh's topology vertices, which it shares by location
    /// with touching elements; a quad is two triangles. After a solve the mesh follows its nodes.
    /// </summary>
    public class MembraneMeshElement : DesignElement
    {
        /// <summary>
        /// Created in the objectives phase; AfterSolve under VaReS relies on it being set.
        /// </summary>
        private List<MembraneTriangle> _triangles;

        private MembraneMeshElement(Guid id, HashSet<string> tags, MeshEntity meshEntity, double youngsModulus,
            double poissonsRatio, double thickness, Vector3 prestress, Strategies strategy)
            : base(id, tags)
        {
            MeshEntity = meshEntity;
            YoungsModulus = youngsModulus;
            PoissonsRatio = poissonsRatio;
            Thickness = thickness;
            Prestress = prestress;
            Strategy = strategy;
            BoundingBox = meshEntity.Value.GetBoundingBox(false);
        }

        public static MembraneMeshElement Create(Entity<Mesh> meshEntity, double youngsModulus, double poissonsRatio,
            double thickness, Vector3 prestress, Strategies strategy)
        {
            var entity = new MeshEntity(meshEntity.ID, meshEntity.Value);
            return new MembraneMeshElement(Guid.NewGuid(), new HashSet<string>(), entity, youngsModulus, poissonsRatio,
                thickness, prestress, strategy);
        }

        public MeshEntity MeshEntity { get; private set; }
        public double YoungsModulus { get; }
        public double PoissonsRatio { get; }
        public double Thickness { get; }
        public Vector3 Prestress { get; }
        public Strategies Strategy { get; }
        public ControlMesh ControlMesh { get; private set; }

        public override DesignElement Duplicate()
        {
            return new MembraneMeshElement(ID, Tags, MeshEntity, YoungsModulus, PoissonsRatio, Thickness, Prestress,
                Strategy);
        }

        /// <summary>
        /// The mesh's triangles as the nodes of their topology vertices; a quad A, B, C, D gives
        /// A, B, C and A, C, D.
        /// </summary>
        internal static IEnumerable<Node[]> Triangles(Mesh mesh, ControlMesh controlMesh)
        {
            // Face vertex indices are mapped to topology vertex indices before the control mesh is
            // indexed, so mesh vertices that share a topology vertex give the same node.
            Node N(int vertex) => controlMesh[mesh.TopologyVertices.TopologyVertexIndex(vertex)];
            foreach (var face in mesh.Faces)
            {
                yield return new[] { N(face.A), N(face.B), N(face.C) };
                // A quad is split along its A–C diagonal; faces with corners 0, 1, 2, 3 give
                // triangles 0, 1, 2 and 0, 2, 3.
                if (face.IsQuad)
                    yield return new[] { N(face.A), N(face.C), N(face.D) };
            }
        }

        protected override void OnCollectGeometries(ModelBuilder builder)
        {
            // Keeps the entity the builder returns, so the control mesh and the updates after a
            // solve work on that entity.
            MeshEntity = builder.GetOrAddGeometry(MeshEntity);
        }

        protected override void OnCreateControlMesh(ModelBuilder builder)
        {
            ControlMesh = builder.GetOrAddControlMesh(MeshEntity, true);
        }

        protected override void OnCreateObjectivesAndConstraints(ModelBuilder builder)
        {
            // Every triangle gets the element's material, thickness and prestress. The last
            // argument is true only under the URS strategy.
            _triangles = Triangles(MeshEntity.Value, ControlMesh).Select(o => new MembraneTriangle(o[0], o[1], o[2],
                YoungsModulus, PoissonsRatio, Thickness, Prestress, 1, Strategy == Strategies.URS)).ToList();
            builder.AddObjectives(_triangles);
        }

        protected override void OnAfterSolve(Model model)
        {
            // Rewrites the mesh from the control mesh at most once per model timestamp.
            if (MeshEntity.Timestamp != model.Timestamp)
            {
                MeshEntity.Update(ControlMesh);
                MeshEntity.Timestamp = model.Timestamp;
            }
            // Under VaReS each triangle's Update runs after every solve; under the other
            // strategies the triangles are left as built.
            if (Strategy == Strategies.VaReS)
                _triangles.ForEach(o => o.Update());
            // Recomputed from the rewritten mesh so drawing and culling follow the solved shape.
            BoundingBox = MeshEntity.Value.GetBoundingBox(false);
        }

        public override void DrawWires(DrawWiresArgs e)
        {
            e.Pipeline.DrawMeshWires(MeshEntity.Value, e.Color, e.Thickness);
        }

        public override void DrawMeshes(DrawMeshesArgs e)
        {
            e.Pipeline.DrawMeshShaded(MeshEntity.Value, e.Material);
        }

        public override void Bake(BakeArgs e)
        {
            e.AddObject(MeshEntity.Value);
        }

        public override IEnumerable<GeometryBase> ExtractGeometry(ExtractGeometryArgs e)
        {
            yield return MeshEntity.Value.DuplicateMesh();
        }
    }
}
