/*
 * Keeps control meshes in insertion order with a component-id lookup and an RTree of their
 * bounding boxes. Location queries first find meshes whose box is hit, then ask each mesh for its
 * own nodes, skipping meshes whose Couple flag is false unless the caller passes couple false. The
 * boxes are stored when a mesh is added, so after nodes move Update must be called to refresh
 * every mesh and rebuild the tree before location queries are correct again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace EQlib;

/// <summary>
/// Read-only dictionary of control meshes keyed by their component id, with lookup of nodes by location.
/// </summary>
public class ControlMeshCollection : IReadOnlyDictionary<ComponentID, ControlMesh>
{
    private readonly List<ControlMesh> _meshes;
    private readonly Dictionary<ComponentID, int> _meshIds;
    /// <summary>
    /// Each entry is a mesh bounding box whose tree id is that mesh's index in _meshes.
    /// </summary>
    private readonly RTree _rTree;
        

    private ControlMeshCollection()
    {
        _meshes = new List<ControlMesh>();
        _meshIds = new Dictionary<ComponentID, int>();
        _rTree = new RTree();
    }

    public static ControlMeshCollection Create()
    {
        return new ControlMeshCollection();
    }

    public ControlMesh this[int index] => _meshes[index];
    public ControlMesh Find(ComponentID id) => this[_meshIds[id]];

    public void Add(ControlMesh mesh)
    {
        var index = _meshes.Count;
        _meshes.Add(mesh);
        // A second mesh with the same id makes Dictionary.Add throw after the list add has already
        // happened.
        _meshIds.Add(mesh.Id, index);

        _rTree.Insert(mesh.BoundingBox, index);
    }

    public ControlMesh Add<T>(Entity<T> entity, IEnumerable<Node> nodes, bool couple)
    {
        var mesh = ControlMesh.Create(entity.ID, nodes, couple);
        Add(mesh);
        return mesh;
    }

    public List<Node> FindNodeByLocation(Vector3 location, double tolerance, bool couple = true)
    {
        var sphere = new Sphere((Point3d) location, tolerance);
        // A set, so a node reported by several meshes whose boxes overlap appears once.
        var nodes = new HashSet<Node>();
        EventHandler<RTreeEventArgs> eventHandler = (sender, e) =>
        {
            var controlMesh = this[e.Id];
            if (couple && !controlMesh.Couple)
                return;

            foreach (var node in controlMesh.FindByLocation(location, tolerance))
                nodes.Add(node);
        };
        _rTree.Search(sphere, eventHandler);

        return nodes.ToList();
    }

    public Node? FindFirstNodeByLocation(Vector3 location, double tolerance, bool couple = true)
    {
        // The coarse stage uses a box inflated by the tolerance, while each mesh still tests the
        // exact sphere.
        var boundingBox = new BoundingBox((Point3d) location, (Point3d) location);
        boundingBox.Inflate(tolerance);
        Node? foundNode = null;
        EventHandler<RTreeEventArgs> eventHandler = (sender, e) =>
        {
            var mesh = this[e.Id];
            if (couple && !mesh.Couple)
                return;

            foundNode = mesh.FindFirstByLocation(location, tolerance);
            // Cancels only on a hit, so meshes whose box matched but held no close node let the
            // search go on.
            e.Cancel = foundNode != null;
        };
        _rTree.Search(boundingBox, eventHandler);

        return foundNode;
    }

    public void Update()
    {
        // Clears and reinserts every box so tree ids stay equal to the list indices.
        _rTree.Clear();
        for (int i = 0; i < _meshes.Count; i++)
        {
            var mesh = _meshes[i];
            mesh.Update();
            _rTree.Insert(mesh.BoundingBox, i);
        }
    }


    /* -- IReadOnlyDictionary -------------------------------------- */
    public ControlMesh this[ComponentID key] => _meshes[_meshIds[key]];
    public IEnumerable<ComponentID> Keys => _meshIds.Keys;
    public IEnumerable<ControlMesh> Values => _meshes;
    public int Count => _meshes.Count;
    public bool ContainsKey(ComponentID key) => _meshIds.ContainsKey(key);
    /// <summary>
    /// Yields pairs in insertion order, matching indexing by position.
    /// </summary>
    public IEnumerable<KeyValuePair<ComponentID, ControlMesh>> Items()
    {
        foreach (var mesh in _meshes)
            yield return new KeyValuePair<ComponentID, ControlMesh>(mesh.Id, mesh);
    }

    public IEnumerator<KeyValuePair<ComponentID, ControlMesh>> GetEnumerator() => Items().GetEnumerator();

    public bool TryGetValue(ComponentID key, out ControlMesh value)
    {
        if (_meshIds.TryGetValue(key, out var index))
        {
            value = _meshes[index];
            return true;
        }

        // The null-forgiving value satisfies the out parameter when the key is absent.
        value = null!;
        return false;
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
