// Stand-in for RhinoCommon's RhinoDoc (the Rhino host's document), which the Rhino3dm package
// lacks: its model tolerance, default attributes and an object table that keeps what is added.
using System;
using System.Collections.Generic;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;

namespace Rhino
{
    public class RhinoDoc
    {
        public static RhinoDoc ActiveDoc { get; set; } = new RhinoDoc();

        public double ModelAbsoluteTolerance { get; set; } = 0.001;

        public ObjectTable Objects { get; } = new ObjectTable();

        public ObjectAttributes CreateDefaultAttributes() => new ObjectAttributes();
    }
}


namespace Rhino.DocObjects.Tables
{
    /// <summary>The document's objects: each added geometry gets a new id.</summary>
    public class ObjectTable
    {
        private readonly Dictionary<Guid, (GeometryBase Geometry, ObjectAttributes Attributes)> _objects = new();

        public int Count => _objects.Count;

        public Guid Add(GeometryBase geometry, ObjectAttributes attributes)
        {
            var id = Guid.NewGuid();
            _objects.Add(id, (geometry.Duplicate(), attributes ?? new ObjectAttributes()));
            return id;
        }

        public Guid Add(GeometryBase geometry) => Add(geometry, null);

        public GeometryBase Find(Guid id) => _objects.TryGetValue(id, out var o) ? o.Geometry : null;
    }
}
