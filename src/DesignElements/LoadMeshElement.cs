/*
 * Turns a load per unit area on a mesh into LoadNode objectives, one per distinct node of the
 * mesh's control mesh. The build phases run in order: take the mesh entity, get its control mesh,
 * then create the nodal loads and fill them from triangle areas. The strategy decides when the
 * loads are recomputed: before every compute under URS, after every solve under VaReS, and
 * otherwise only once at build time. After a solve the mesh is rewritten from its nodes at most
 * once per model timestamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EQlib.Objectives;
using Rhino.Geometry;

namespace EQlib.DesignElements
{
    /// <summary>
    /// A load per unit area on the mesh: each triangle (a quad is two) gives a third of its load
    /// to each of its nodes, which it shares by location with touching elements. After a solve the
    /// mesh follows its nodes.
    /// </summary>
    public class LoadMeshElement : DesignElement
    {
        /// <summary>
        /// Filled only in the objectives phase, so SetLoads must not run before it.
        /// </summary>
        private Dictionary<Node, LoadNode> _loads;

        private LoadMeshElement(Guid id, HashSet<string> tags, MeshEntity meshEntity, Vector3 load, Strategies strategy)
            : base(id, tags)
        {
            MeshEntity = meshEntity;
            Load = load;
            Strategy = strategy;
            BoundingBox = meshEntity.Value.GetBoundingBox(false);
        }

        public static LoadMeshElement Create(Entity<Mesh> meshEntity, Vector3 load, Strategies strategy)
        {
            var entity = new MeshEntity(meshEntity.ID, meshEntity.Value);
            return new LoadMeshElement(Guid.NewGuid(), new HashSet<string>(), entity, load, strategy);
        }

        public MeshEntity MeshEntity { get; private set; }
        public Vector3 Load { get; }
        public Strategies Strategy { get; }
        public ControlMesh ControlMesh { get; private set; }

        public override DesignElement Duplicate() => new LoadMeshElement(ID, Tags, MeshEntity, Load, Strategy);

        protected override void OnCollectGeometries(ModelBuilder builder)
        {
            // Keeps the entity the builder returns, so the control mesh and the updates after a
            // solve work on that entity instead of the one made in Create.
            MeshEntity = builder.GetOrAddGeometry(MeshEntity);
        }

        protected override void OnCreateControlMesh(ModelBuilder builder)
        {
            ControlMesh = builder.GetOrAddControlMesh(MeshEntity, true);
        }

        protected override void OnCreateObjectivesAndConstraints(ModelBuilder builder)
        {
            // Distinct is needed because ToDictionary throws on a repeated key.
            _loads = ControlMesh.Distinct().ToDictionary(o => o, o => new LoadNode(o, Vector3d.Zero));
            SetLoads();
            builder.AddObjectives(_loads.Values.ToList());
        }

        /// <summary>
        /// The nodal loads from the triangles' areas at the nodes' current locations.
        /// </summary>
        private void SetLoads()
        {
            // Every load is reset first because triangle shares are accumulated with +=.
            foreach (var load in _loads.Values)
                load.Load = Vector3d.Zero;
            foreach (var t in MembraneMeshElement.Triangles(MeshEntity.Value, ControlMesh))
            {
                // The cross product's length is twice the triangle's area, so dividing by 6 gives
                // a third of the area. For example, legs (1,0,0) and (0,1,0) give length 1, area
                // 0.5; with Load (0,0,-6) each corner gets (0,0,-1), a total of (0,0,-3) = Load ×
                // area.
                var share = Load * ((t[1].Location - t[0].Location).Cross(t[2].Location - t[0].Location).Length / 6);
                foreach (var node in t)
                    _loads[node].Load += share;
            }
        }

        protected override void OnBeforeCompute(Model model)
        {
            if (Strategy == Strategies.URS)
                SetLoads();
        }

        protected override void OnAfterSolve(Model model)
        {
            // The timestamp check means the mesh is rewritten from the control mesh at most once
            // per model timestamp.
            if (MeshEntity.Timestamp != model.Timestamp)
            {
                MeshEntity.Update(ControlMesh);
                MeshEntity.Timestamp = model.Timestamp;
            }
            if (Strategy == Strategies.VaReS)
                SetLoads();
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
