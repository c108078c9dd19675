/*
 * Base class for design elements. Each element has a fixed ID and a tag set. Its public phase
 * methods only forward to protected virtual hooks, which do nothing by default, so a subclass
 * overrides just the phases it takes part in. A ModelBuilder drives the build phases and a Model
 * drives the compute and solve phases. The output members draw, bake or extract geometry and also
 * default to doing nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace EQlib
{
    /// <summary>
    /// An element of the design: the ModelBuilder calls its phases in order, each through a
    /// protected hook, and the model calls it before each compute and after each solve.
    /// </summary>
    public abstract class DesignElement
    {
        /// <summary>
        /// The tag set is stored as given, not copied, so a Duplicate that passes Tags shares one
        /// set with the original.
        /// </summary>
        protected DesignElement(Guid id, HashSet<string> tags)
        {
            ID = id;
            Tags = tags;
        }

        public Guid ID { get; }

        public HashSet<string> Tags { get; }

        /// <summary>
        /// Starts empty; subclasses set it in their constructors and refresh it after a solve when
        /// their geometry moves.
        /// </summary>
        public BoundingBox BoundingBox { get; protected set; } = BoundingBox.Empty;

        public abstract DesignElement Duplicate();

        // Builder phases
        public void CollectProperties(ModelBuilder builder) => OnCollectProperties(builder);
        /// <summary>
        /// Each phase hook receives the same builder, so geometry and control meshes gathered in
        /// earlier phases are there for later ones.
        /// </summary>
        public void CollectGeometries(ModelBuilder builder) => OnCollectGeometries(builder);
        public void SelectGeometries(ModelBuilder builder) => OnSelectGeometries(builder);
        public void CreateControlMesh(ModelBuilder builder) => OnCreateControlMesh(builder);
        public void ModifyControlMesh(ModelBuilder builder) => OnModifyControlMesh(builder);
        public void CreateObjectivesAndConstraints(ModelBuilder builder) => OnCreateObjectivesAndConstraints(builder);

        protected virtual void OnCollectProperties(ModelBuilder builder) { }
        protected virtual void OnCollectGeometries(ModelBuilder builder) { }
        protected virtual void OnSelectGeometries(ModelBuilder builder) { }
        protected virtual void OnCreateControlMesh(ModelBuilder builder) { }
        protected virtual void OnModifyControlMesh(ModelBuilder builder) { }
        protected virtual void OnCreateObjectivesAndConstraints(ModelBuilder builder) { }

        // Model phases
        public void BeforeCompute(Model model) => OnBeforeCompute(model);
        /// <summary>
        /// Runs after the model's solve, when node locations hold the solved values.
        /// </summary>
        public void AfterSolve(Model model) => OnAfterSolve(model);

        protected virtual void OnBeforeCompute(Model model) { }
        protected virtual void OnAfterSolve(Model model) { }

        // Output
        public virtual void DrawWires(DrawWiresArgs e) { }
        public virtual void DrawMeshes(DrawMeshesArgs e) { }
        public virtual void Bake(BakeArgs e) { }
        /// <summary>
        /// The default is an empty sequence rather than null, so callers can enumerate the result
        /// of any element.
        /// </summary>
        public virtual IEnumerable<GeometryBase> ExtractGeometry(ExtractGeometryArgs e) => Enumerable.Empty<GeometryBase>();
    }
}
