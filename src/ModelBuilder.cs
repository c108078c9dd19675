/*
 * Builds an optimisation model from design elements. Null and already-contained elements are
 * skipped, and the rest are stored as duplicates. Then six phases run over all stored elements,
 * each phase finishing for every element before the next starts: properties, geometries, geometry
 * selection, control-mesh creation, control-mesh modification, and objectives and constraints.
 * During these phases elements call back into the GetOrAdd methods, which key properties,
 * geometries and control meshes by ID so repeated references share one stored instance. Line and
 * mesh control meshes merge nodes by location within AbsoluteTolerance, whereas NURBS control
 * points always get new nodes.
 */
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EQlib
{
    public class ModelBuilder
    {
        public double AbsoluteTolerance { get; private set; }
        public List<Node> Nodes { get; private set; }
        public Collections.DesignElementCollection DesignElements { get; private set; }
        public Collections.PropertyCollection Properties { get; private set; }
        public Collections.EntityCollection Geometries { get; private set; }
        public ControlMeshCollection ControlMeshes { get; private set; }
        public List<IObjective> Objectives { get; private set; }
        public List<IConstraint> Constraints { get; private set; }


        /// <summary>
        /// Only Create builds instances, so every collection is set up before any element sees the
        /// builder.
        /// </summary>
        private ModelBuilder() { }

        public static ModelBuilder Create(List<DesignElement> designElements, double absoluteTolerance)
        {
            var modelBuilder = new ModelBuilder();
            modelBuilder.AbsoluteTolerance = absoluteTolerance;

            modelBuilder.DesignElements = new Collections.DesignElementCollection();
            foreach (var element in designElements)
            {
                if (element == null) continue;
                if (modelBuilder.DesignElements.Contains(element)) continue;

                // Stores the result of element.Duplicate() rather than the input element itself.
                modelBuilder.DesignElements.Add(element.Duplicate());
            }

            // These collections must exist before the phases below, because elements add to them
            // through the builder's methods.
            modelBuilder.Geometries = new Collections.EntityCollection();
            modelBuilder.ControlMeshes = ControlMeshCollection.Create();
            modelBuilder.Nodes = new List<Node>();
            modelBuilder.Properties = new Collections.PropertyCollection();


            // Separate loops guarantee ordering across elements: every property is collected
            // before any geometry, every geometry before selection, and every control mesh exists
            // before any element modifies one.
            foreach (var element in modelBuilder.DesignElements)
            {
                element.CollectProperties(modelBuilder);
            }
            foreach (var element in modelBuilder.DesignElements)
            {
                element.CollectGeometries(modelBuilder);
            }
            foreach (var element in modelBuilder.DesignElements)
            {
                element.SelectGeometries(modelBuilder);
            }
            foreach (var element in modelBuilder.DesignElements)
            {
                element.CreateControlMesh(modelBuilder);
            }
            foreach (var element in modelBuilder.DesignElements)
            {
                element.ModifyControlMesh(modelBuilder);
            }

            // Objectives and Constraints are created only after the control-mesh phases, so
            // AddObjective and AddConstraint are usable only from the final phase.
            modelBuilder.Objectives = new List<IObjective>();
            modelBuilder.Constraints = new List<IConstraint>();
            foreach (var element in modelBuilder.DesignElements)
            {
                element.CreateObjectivesAndConstraints(modelBuilder);
            }


            return modelBuilder;
        }



        /// <summary>
        /// Returns the stored instance for this ID, cast to T, which throws if a different Property
        /// type was stored under the same ID. Otherwise it stores and returns a duplicate, so
        /// callers must keep the returned object, not their argument.
        /// </summary>
        public T GetOrAddProperty<T>(T property) where T : Property
        {
            if (Properties.TryGetValue(property.ID, out var existing))
            {
                return (T)existing;
            }

            var duplicatedProperty = property.Duplicate();
            Properties.Add(duplicatedProperty);
            return (T)duplicatedProperty;
        }

        /// <summary>
        /// Same ID-keyed get-or-add as GetOrAddProperty, applied to geometry entities.
        /// </summary>
        public T GetOrAddGeometry<T>(T geometryEntity) where T : IEntity
        {
            if (Geometries.TryGetValue(geometryEntity.ID, out var existing))
            {
                return (T)existing;
            }

            var duplicate = geometryEntity.Duplicate();
            Geometries.Add(duplicate);
            return (T)duplicate;
        }

        /// <summary>
        /// Always creates a new node, with no merging by location.
        /// </summary>
        public Node CreateNode(Point3d location)
        {
            var node = Node.Create(location);
            Nodes.Add(node);
            return node;
        }

        /// <summary>
        /// Looks in the optional local tree first, then in all existing control meshes, each within
        /// AbsoluteTolerance. A new node is registered in Nodes and, when given, in the local tree,
        /// so later lookups through that tree can reuse it.
        /// </summary>
        public Node FindOrCreateNode(Point3d location, Geometry.DynamicRTree<Node> localRTree = null)
        {
            var tol = AbsoluteTolerance;

            // Search in local tree first
            var node = localRTree?.FindFirst(location, tol);
            if (node != null)
            {
                return node;
            }

            // Search in existing ControlMeshes
            node = ControlMeshes.FindFirstNodeByLocation(location, tol, true);
            if (node != null)
            {
                return node;
            }

            // Create new node if not found
            node = Node.Create(location);
            localRTree?.Insert(location, node);
            Nodes.Add(node);
            return node;
        }

        /// <summary>
        /// Reuses the control mesh already registered for this entity ID. Otherwise it resolves the
        /// two endpoints to nodes, so lines ending at a common point within tolerance share a node.
        /// </summary>
        public ControlMesh GetOrAddControlMesh(Entity<LineCurve> lineCurveEntity, bool couple)
        {
            if (ControlMeshes.TryGetValue(lineCurveEntity.ID, out var existingControlMesh))
            {
                return existingControlMesh;
            }

            var lineCurve = lineCurveEntity.Value;

            var start = FindOrCreateNode(lineCurve.PointAtStart);
            var end = FindOrCreateNode(lineCurve.PointAtEnd);

            return ControlMeshes.Add<LineCurve>(lineCurveEntity, new[] { start, end }, couple);
        }

        public ControlMesh GetOrAddControlMesh(Entity<Mesh> meshEntity, bool couple)
        {
            if (ControlMeshes.TryGetValue(meshEntity.ID, out var existingControlMesh))
            {
                return existingControlMesh;
            }

            var mesh = meshEntity.Value;
            // One node per topology vertex, in topology order, so control-mesh index i matches the
            // vertex index that MeshEntity.Update writes back to.
            var nodes = new List<Node>(mesh.TopologyVertices.Count);
            foreach (var point in mesh.TopologyVertices)
            {
                var node = FindOrCreateNode((Point3d)point);
                nodes.Add(node);
            }

            return ControlMeshes.Add<Mesh>(meshEntity, nodes, couple);
        }

        /// <summary>
        /// Every control point gets a fresh node, and the mesh is always added with couple set to
        /// true; node i corresponds to Points[i] as used by NurbsCurveEntity.Update.
        /// </summary>
        public ControlMesh GetOrAddControlMesh(Entity<NurbsCurve> nurbsCurveEntity)
        {
            if (ControlMeshes.TryGetValue(nurbsCurveEntity.ID, out var existingControlMesh))
            {
                return existingControlMesh;
            }

            var nurbs = nurbsCurveEntity.Value;


            var nodes = new List<Node>(nurbs.Points.Count);
            for (int u = 0; u < nurbs.Points.Count; u++)
            {
                var controlPoint = nurbs.Points[u];
                var node = CreateNode(controlPoint.Location);
                nodes.Add(node);
            }

            return ControlMeshes.Add<NurbsCurve>(nurbsCurveEntity, nodes, true);
        }

        public ControlMesh GetOrAddControlMesh(Entity<NurbsSurface> nurbsSurfaceEntity)
        {
            if (ControlMeshes.TryGetValue(nurbsSurfaceEntity.ID, out var existingControlMesh))
            {
                return existingControlMesh;
            }

            var nurbs = nurbsSurfaceEntity.Value;


            var nodes = new List<Node>(nurbs.Points.CountU * nurbs.Points.CountV);
            // u runs outer and v inner, so node index = u·CountV + v. For example, CountV 4, u 1,
            // v 2 gives index 6.
            for (int u = 0; u < nurbs.Points.CountU; u++)
            {
                for (int v = 0; v < nurbs.Points.CountV; v++)
                {
                    // GetPoint reports failure by returning false, which is asserted here.
                    Utility.AssertTrue(nurbs.Points.GetPoint(u, v, out Point3d controlPoint));
                    var node = CreateNode(controlPoint);
                    nodes.Add(node);
                }
            }

            return ControlMeshes.Add<NurbsSurface>(nurbsSurfaceEntity, nodes, true);
        }


        public void AddObjective(IObjective objective)
        {
            Objectives.Add(objective);
        }

        public void AddObjectives<T>(List<T> objectives) where T : IObjective
        {
            Objectives.AddRange(objectives.Cast<IObjective>());
        }

        public void AddConstraint(IConstraint constraint)
        {
            Constraints.Add(constraint);
        }
        public void AddConstraints<T>(List<T> constraints) where T : IConstraint
        {
            Constraints.AddRange(constraints.Cast<IConstraint>());
        }
    }
}
