/*
 * Wraps a fixed array of nodes, optionally keyed by external integer ids, and answers location
 * queries inside a tolerance sphere. A bounding box is recomputed on each Update, and a point
 * RTree over node locations is built lazily on the first location query. Update must run after
 * node locations change, because it drops the tree and refreshes the box that the mesh collection
 * indexes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace EQlib;

/// <summary>
/// Read-only list of nodes, optionally looked up by node id or by location.
/// </summary>
public class ControlMesh : IReadOnlyList<Node>
{
    public ComponentID Id { get; }
    public BoundingBox BoundingBox { get; private set; }
    public bool Couple { get; private set; }

    private readonly Node[] _nodes;
    /// <summary>
    /// Maps an external node id to its array position; null when the mesh was built from plain
    /// nodes.
    /// </summary>
    private readonly Dictionary<int, int>? _nodeIds;

    private RTree? _rTree;


    private ControlMesh(ComponentID id, Node[] nodes, Dictionary<int, int>? nodeIds, bool couple)
    {
        Id = id;

        _nodes = nodes;
        _nodeIds = nodeIds;
        Couple = couple;

        Update();
    }

    public static ControlMesh Create(ComponentID id, IEnumerable<Node> items, bool couple)
    {
        return new ControlMesh(id, items.ToArray(), null, couple);
    }

    public static ControlMesh Create(ComponentID id, IEnumerable<(int Id, Node Node)> items, bool couple)
    {
        var nodes = new List<Node>();
        var nodeIds = new Dictionary<int, int>();

        foreach (var (nodeId, node) in items)
        {
            var index = nodeIds.Count;
            nodes.Add(node);
            // Positions follow insertion order, and a repeated node id makes Dictionary.Add throw.
            nodeIds.Add(nodeId, index);
        }

        return new ControlMesh(id, nodes.ToArray(), nodeIds, couple);
    }

    
    public Node this[int index] => _nodes[index];

    /// <summary>
    /// Without an id map, the given id is used directly as the array index.
    /// </summary>
    public Node Find(int id) => this[_nodeIds?[id] ?? id];

    public List<Node> FindByLocation(Vector3 location, double tolerance)
    {
        _rTree ??= BuildRTree();

        var sphere = new Sphere((Point3d) location, tolerance);
        var nodes = new List<Node>();
        EventHandler<RTreeEventArgs> eventHandler = (sender, e) =>
        {
            // The tree was built from _nodes in order, so the hit id is the node's array position.
            nodes.Add(_nodes[e.Id]);
        };
        _rTree.Search(sphere, eventHandler);

        return nodes;
    }

    public Node? FindFirstByLocation(Vector3 location, double tolerance)
    {
        _rTree ??= BuildRTree();

        var sphere = new Sphere((Point3d) location, tolerance);
        Node? foundNode = null;
        EventHandler<RTreeEventArgs> eventHandler = (sender, e) =>
        {
            foundNode = _nodes[e.Id];
            // Stops the search at the first hit, so which node is returned depends on the tree's
            // search order.
            e.Cancel = true;
        };
        _rTree.Search(sphere, eventHandler);

        return foundNode;
    }

    private RTree BuildRTree()
    {
        var points = _nodes.Select(o => (Point3d) o.Location);
        return RTree.CreateFromPointArray(points);
    }

    // Helpers
    public void Update()
    {
        // Clearing the tree forces the next location query to rebuild it from the current
        // locations.
        _rTree = null;
        BoundingBox = new BoundingBox(_nodes.Select(o => (Point3d) o.Location));
    }


    /* -- IReadOnlyList -------------------------------------------- */
    public IEnumerator<Node> GetEnumerator() => _nodes.AsEnumerable().GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => _nodes.GetEnumerator();
    
    public int Count => _nodes.Length;
}
