// Stand-in for RhinoCommon's object picking (Rhino.Input.Custom.GetObject, Rhino.Input.GetResult,
// Rhino.DocObjects.ObjRef), which the Rhino3dm package lacks. There is no viewport: the host states
// what the user picks by queueing ObjRefs in GetObject.Picks. A Get takes the queued picks that pass
// its geometry filter (an edge when the pick's component index is a Brep edge, else the type of
// the document object); without a pick it answers Cancel.
using System;
using System.Collections.Generic;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino.Input
{
    public enum GetResult { NoResult, Cancel, Nothing, Point, Object }
}

namespace Rhino.DocObjects
{
    /// <summary>A reference to a document object, or to a component of it such as a Brep edge.</summary>
    public class ObjRef
    {
        public ObjRef(Guid id) : this(id, ComponentIndex.Unset) { }

        public ObjRef(Guid id, ComponentIndex componentIndex)
        {
            ObjectId = id;
            GeometryComponentIndex = componentIndex;
        }

        public Guid ObjectId { get; }

        public ComponentIndex GeometryComponentIndex { get; }
    }
}

namespace Rhino.Input.Custom
{
    public class GetObject
    {
        private readonly List<ObjRef> _objects = new();

        /// <summary>What the user picks next, in order.</summary>
        public static Queue<ObjRef> Picks { get; } = new();

        public string CommandPrompt { get; private set; }

        public ObjectType GeometryFilter { get; set; }

        public int ObjectCount => _objects.Count;

        public void SetCommandPrompt(string prompt) => CommandPrompt = prompt;

        public ObjRef Object(int index) => _objects[index];

        public GetResult Get() => GetMultiple(1, 1);

        /// <summary>Takes up to maximumNumber picks (0: all); fewer than minimumNumber cancel.</summary>
        public GetResult GetMultiple(int minimumNumber, int maximumNumber)
        {
            _objects.Clear();
            while (Picks.Count > 0 && (maximumNumber < 1 || _objects.Count < maximumNumber))
            {
                var pick = Picks.Dequeue();
                if (GeometryFilter == ObjectType.None || (TypeOf(pick) & GeometryFilter) != 0)
                    _objects.Add(pick);
            }
            return _objects.Count > 0 && _objects.Count >= minimumNumber ? GetResult.Object : GetResult.Cancel;
        }

        private static ObjectType TypeOf(ObjRef pick) =>
            pick.GeometryComponentIndex.ComponentIndexType == ComponentIndexType.BrepEdge
                ? ObjectType.EdgeFilter
                : RhinoDoc.ActiveDoc.Objects.Find(pick.ObjectId)?.ObjectType ?? ObjectType.None;
    }
}
