/*
 * Argument bundles for a design element's output methods. Extraction and baking carry a timestamp
 * and the model settings. Baking also carries the target Rhino document, the object attributes and
 * a list that collects new object ids. Drawing carries the display pipeline with either a color
 * and wire thickness or a display material.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace EQlib
{
    public class ExtractGeometryArgs
    {
        public ExtractGeometryArgs() { }

        public ExtractGeometryArgs(Guid timestamp) { Timestamp = timestamp; }

        public Guid Timestamp { get; }

        public ModelSettings ModelSettings { get; set; }
    }

    public class BakeArgs
    {
        public BakeArgs(Guid timestamp) { Timestamp = timestamp; }

        public Guid Timestamp { get; }

        public ModelSettings ModelSettings { get; set; }

        public RhinoDoc Document { get; set; }

        public ObjectAttributes Attributes { get; set; }

        public List<Guid> ObjectIds { get; set; }

        /// <summary>
        /// Adds the geometry to the document with the attributes and records its new id.
        /// </summary>
        public void AddObject(GeometryBase geometry)
        {
            // ObjectIds and Document must be set before the first call; each call appends the id
            // the document returns for the added object.
            ObjectIds.Add(Document.Objects.Add(geometry, Attributes));
        }
    }

    public class DrawWiresArgs
    {
        public DisplayPipeline Pipeline { get; set; }

        public Color Color { get; set; }

        public int Thickness { get; set; }
    }

    public class DrawMeshesArgs
    {
        public DisplayPipeline Pipeline { get; set; }

        public DisplayMaterial Material { get; set; }
    }
}
