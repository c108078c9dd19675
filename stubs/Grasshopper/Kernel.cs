// Stand-in for Grasshopper's kernel (Grasshopper.Kernel), the host that runs a plug-in's
// components. A component registers its parameters when it is constructed. CollectData() fills
// each input from its sources (or its own volatile or persistent data); ComputeData() calls
// SolveInstance once per item of the longest item-access input (the last item repeats for shorter
// ones; list-access inputs come whole, flattened, whatever their DataMapping) and skips when a
// required input has no data. Item outputs go to branch {0}, the list output of iteration i to
// branch {i}. There is no document: the caller computes components in order, upstream first
// (e.g. ExpireSolution(true) on each), and a downstream input reads its sources' VolatileData.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    public enum GH_ParamAccess { item, list, tree }

    public enum GH_DataMapping { None, Flatten, Graft }

    public enum GH_GetterResult { success, cancel, accept }

    public enum GH_RuntimeMessageLevel { Blank, Remark, Warning, Error }

    /// <summary>
    /// Grasshopper's GH_Exposure also has further levels, such as quinary and obscure, which this
    /// stub leaves out.
    /// </summary>
    [Flags]
    public enum GH_Exposure { hidden = -1, primary = 2, secondary = 4, tertiary = 8, quarternary = 16 }

    public class GH_InstanceDescription
    {
        public GH_InstanceDescription(string name, string nickname, string description, string category, string subcategory)
        {
            Name = name;
            NickName = nickname;
            Description = description;
            Category = category;
            SubCategory = subcategory;
        }

        public string Name { get; set; }
        public string NickName { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public string SubCategory { get; set; }
    }

    /// <summary>What components and parameters share: description, icon and runtime messages.</summary>
    public abstract class GH_ActiveObject : GH_InstanceDescription
    {
        private readonly List<(GH_RuntimeMessageLevel Level, string Text)> _messages = new();

        protected GH_ActiveObject(GH_InstanceDescription tag)
            : base(tag.Name, tag.NickName, tag.Description, tag.Category, tag.SubCategory) { }

        public abstract Guid ComponentGuid { get; }

        protected virtual Bitmap Icon => null;

        public Bitmap Icon_24x24 => Icon;

        public virtual GH_Exposure Exposure => GH_Exposure.primary;

        public IList<string> RuntimeMessages(GH_RuntimeMessageLevel level) =>
            _messages.Where(m => m.Level == level).Select(m => m.Text).ToList();

        public void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text) => _messages.Add((level, text));

        public void ClearRuntimeMessages() => _messages.Clear();
    }

    public interface IGH_Param
    {
        string Name { get; set; }
        string NickName { get; set; }
        string Description { get; set; }
        GH_ParamAccess Access { get; set; }
        bool Optional { get; set; }
        GH_DataMapping DataMapping { get; set; }
        IList<IGH_Param> Sources { get; }
        IGH_Structure VolatileData { get; }
        void AddSource(IGH_Param source);
        void AddVolatileData(GH_Path path, int index, object data);
        void AddVolatileDataList(GH_Path path, IEnumerable list);
        void ClearData();
        void CollectData();
    }

    public abstract class GH_Param<T> : GH_ActiveObject, IGH_Param where T : class, IGH_Goo
    {
        protected GH_Structure<T> m_data = new();

        // True while the volatile data is what the host added, not what CollectData gathered.
        private bool _dataAdded;

        protected GH_Param(GH_InstanceDescription tag) : base(tag) { }

        public GH_ParamAccess Access { get; set; }
        public bool Optional { get; set; }
        public GH_DataMapping DataMapping { get; set; }
        public IList<IGH_Param> Sources { get; } = new List<IGH_Param>();
        public IGH_Structure VolatileData => m_data;

        public void AddSource(IGH_Param source) => Sources.Add(source);

        public void AddVolatileData(GH_Path path, int index, object data)
        {
            m_data.Insert(Convert(data), path, index);
            _dataAdded = true;
        }

        public void AddVolatileDataList(GH_Path path, IEnumerable list)
        {
            m_data.AppendRange(list.Cast<object>().Select(Convert), path);
            _dataAdded = true;
        }

        public void ClearData()
        {
            m_data.Clear();
            _dataAdded = false;
        }

        /// <summary>With sources, takes their volatile data; without, keeps what the host added.</summary>
        public virtual void CollectData()
        {
            if (Sources.Count == 0 && _dataAdded)
                return;

            m_data.Clear();
            foreach (var source in Sources)
                foreach (var path in source.VolatileData.Paths)
                    m_data.AppendRange(source.VolatileData.get_Branch(path).Cast<object>().Select(Convert), path);
        }

        /// <summary>
        /// Wraps data in this parameter's goo as Grasshopper does: the goo's CastFrom, else the
        /// source goo's CastTo, else CastFrom of the source goo's value. A failure gives null.
        /// </summary>
        protected virtual T Convert(object data)
        {
            if (data is null or T)
                return data as T;

            if (InstantiateT() is var goo && goo.CastFrom(data))
                return goo;

            if (data is IGH_Goo source)
            {
                T target = null;
                if (source.CastTo(ref target))
                    return target;
                if (goo.CastFrom(source.ScriptVariable()))
                    return goo;
            }

            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Data conversion failed from {data.GetType().Name} to {typeof(T).Name}");
            return null;
        }

        protected virtual T InstantiateT() => Activator.CreateInstance<T>();

        protected BoundingBox Preview_ComputeClippingBox()
        {
            var box = BoundingBox.Empty;
            foreach (var goo in m_data.OfType<IGH_PreviewData>())
                box.Union(goo.ClippingBox);
            return box;
        }

        /// <summary>Draws nothing while hidden: the canvas does not preview hidden objects.</summary>
        protected void Preview_DrawWires(IGH_PreviewArgs args)
        {
            if (this is IGH_PreviewObject { Hidden: true })
                return;
            foreach (var goo in m_data.OfType<IGH_PreviewData>())
                goo.DrawViewportWires(new GH_PreviewWireArgs(args.Display, args.WireColour, args.DefaultCurveThickness));
        }

        protected void Preview_DrawMeshes(IGH_PreviewArgs args)
        {
            if (this is IGH_PreviewObject { Hidden: true })
                return;
            foreach (var goo in m_data.OfType<IGH_PreviewData>())
                goo.DrawViewportMeshes(new GH_PreviewMeshArgs(args.Display, args.ShadeMaterial));
        }
    }

    /// <summary>A parameter that keeps data of its own, used when nothing arrives through a wire.</summary>
    public abstract class GH_PersistentParam<T> : GH_Param<T> where T : class, IGH_Goo
    {
        protected GH_PersistentParam(GH_InstanceDescription tag) : base(tag) { }

        public GH_Structure<T> PersistentData { get; } = new();

        public void SetPersistentData(params object[] values)
        {
            PersistentData.Clear();
            PersistentData.AppendRange(values.Select(Convert), new GH_Path(0));
        }

        public override void CollectData()
        {
            base.CollectData();
            if (Sources.Count == 0 && m_data.IsEmpty)
                foreach (var path in PersistentData.Paths)
                    m_data.AppendRange(PersistentData.get_Branch(path), path);
        }

        /// <summary>Asks the user for one value (the "Set one" menu); the stand-in's own types have no prompt.</summary>
        protected virtual GH_GetterResult Prompt_Singular(ref T value) => GH_GetterResult.cancel;

        protected virtual GH_GetterResult Prompt_Plural(ref List<T> values) => GH_GetterResult.cancel;
    }

    public class GH_ComponentParamServer
    {
        public List<IGH_Param> Input { get; } = new();
        public List<IGH_Param> Output { get; } = new();
    }

    public abstract class GH_ParamManager
    {
        private readonly List<IGH_Param> _params;

        internal GH_ParamManager(List<IGH_Param> parameters) { _params = parameters; }

        public IGH_Param this[int index] => _params[index];

        public int AddParameter(IGH_Param parameter, string name, string nickname, string description, GH_ParamAccess access)
        {
            parameter.Name = name;
            parameter.NickName = nickname;
            parameter.Description = description;
            parameter.Access = access;
            _params.Add(parameter);
            return _params.Count - 1;
        }

        public int AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access) =>
            AddParameter(new Param_GenericObject(), name, nickname, description, access);

        public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access) =>
            AddParameter(new Param_Number(), name, nickname, description, access);

        public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access) =>
            AddParameter(new Param_Integer(), name, nickname, description, access);

        public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access) =>
            AddParameter(new Param_Boolean(), name, nickname, description, access);

        public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access) =>
            AddParameter(new Param_Point(), name, nickname, description, access);

        public int AddVectorParameter(string name, string nickname, string description, GH_ParamAccess access) =>
            AddParameter(new Param_Vector(), name, nickname, description, access);

        public int AddGeometryParameter(string name, string nickname, string description, GH_ParamAccess access) =>
            AddParameter(new Param_Geometry(), name, nickname, description, access);

        public int AddSurfaceParameter(string name, string nickname, string description, GH_ParamAccess access) =>
            AddParameter(new Param_Surface(), name, nickname, description, access);

        public int AddMeshParameter(string name, string nickname, string description, GH_ParamAccess access) =>
            AddParameter(new Param_Mesh(), name, nickname, description, access);

        /// <summary>Turns off the preview of a parameter that has one.</summary>
        public void HideParameter(int index)
        {
            if (this[index] is IGH_PreviewObject preview)
                preview.Hidden = true;
        }
    }

    public class GH_InputParamManager : GH_ParamManager
    {
        internal GH_InputParamManager(GH_Component component) : base(component.Params.Input) { }

        public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access, double @default) =>
            AddWithDefault(new Param_Number(), name, nickname, description, access, @default);

        public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access, int @default) =>
            AddWithDefault(new Param_Integer(), name, nickname, description, access, @default);

        public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access, bool @default) =>
            AddWithDefault(new Param_Boolean(), name, nickname, description, access, @default);

        private int AddWithDefault<T>(GH_PersistentParam<T> parameter, string name, string nickname, string description,
            GH_ParamAccess access, object @default) where T : class, IGH_Goo
        {
            parameter.SetPersistentData(@default);
            return AddParameter(parameter, name, nickname, description, access);
        }
    }

    public class GH_OutputParamManager : GH_ParamManager
    {
        internal GH_OutputParamManager(GH_Component component) : base(component.Params.Output) { }
    }

    /// <summary>
    /// This stub has no GetDataTree, no SetDataTree and no Iteration, so a tree-access input can
    /// only be read as a flat list through GetDataList. Grasshopper's IGH_DataAccess offers all
    /// three.
    /// </summary>
    public interface IGH_DataAccess
    {
        bool GetData<T>(int index, ref T destination);
        bool GetDataList<T>(int index, List<T> list);
        bool SetData(int index, object data);
        bool SetDataList(int index, IEnumerable data);
    }

    public interface IGH_Component
    {
        string NickName { get; }
        GH_ComponentParamServer Params { get; }
        bool Locked { get; set; }
        bool Hidden { get; set; }
        IGH_Attributes Attributes { get; }
        IList<string> RuntimeMessages(GH_RuntimeMessageLevel level);
        void ExpireSolution(bool recompute);
    }

    public abstract class GH_Component : GH_ActiveObject, IGH_Component
    {
        protected IGH_Attributes m_attributes;

        protected GH_Component(string name, string nickname, string description, string category, string subCategory)
            : base(new GH_InstanceDescription(name, nickname, description, category, subCategory))
        {
            RegisterInputParams(new GH_InputParamManager(this));
            RegisterOutputParams(new GH_OutputParamManager(this));
        }

        public GH_ComponentParamServer Params { get; } = new();

        /// <summary>The text shown under the component on the canvas.</summary>
        public string Message { get; set; }

        public bool Locked { get; set; }

        public bool Hidden { get; set; }

        public IGH_Attributes Attributes => m_attributes;

        public virtual void CreateAttributes() => m_attributes = new GH_ComponentAttributes(this);

        protected abstract void RegisterInputParams(GH_InputParamManager pManager);

        protected abstract void RegisterOutputParams(GH_OutputParamManager pManager);

        protected abstract void SolveInstance(IGH_DataAccess DA);

        public static double DocumentTolerance() => RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;

        public void CollectData()
        {
            foreach (var input in Params.Input)
                input.CollectData();
        }

        /// <summary>
        /// This runs even when Locked is set, unlike Grasshopper, which does not solve a locked
        /// (disabled) component.
        /// </summary>
        public void ComputeData()
        {
            foreach (var output in Params.Output)
                output.ClearData();

            var missing = Params.Input.FirstOrDefault(p => !p.Optional && p.VolatileData.IsEmpty);
            if (missing != null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Input parameter {missing.NickName} failed to collect data");
                return;
            }

            var data = Params.Input.Select(p => p.VolatileData.AllData(p.Access != GH_ParamAccess.item).ToList()).ToList();
            var iterations = Params.Input.Where(p => p.Access == GH_ParamAccess.item).Select(p => p.VolatileData.DataCount).DefaultIfEmpty(1).Max();

            for (var i = 0; i < Math.Max(iterations, 1); i++)
            {
                try
                {
                    SolveInstance(new GH_DataAccess(this, data, i));
                }
                catch (Exception e)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
                }
            }
        }

        /// <summary>Clears the outputs and messages; with recompute, collects and computes again.</summary>
        public void ExpireSolution(bool recompute)
        {
            ClearRuntimeMessages();
            foreach (var output in Params.Output)
                output.ClearData();

            if (!recompute)
                return;

            CollectData();
            ComputeData();
        }

        private class GH_DataAccess : IGH_DataAccess
        {
            private readonly GH_Component _component;
            private readonly List<List<IGH_Goo>> _data;
            private readonly int _iteration;

            public GH_DataAccess(GH_Component component, List<List<IGH_Goo>> data, int iteration)
            {
                _component = component;
                _data = data;
                _iteration = iteration;
            }

            public bool GetData<T>(int index, ref T destination)
            {
                var items = _data[index];
                return items.Count > 0 && Cast(items[Math.Min(_iteration, items.Count - 1)], ref destination);
            }

            public bool GetDataList<T>(int index, List<T> list)
            {
                foreach (var goo in _data[index])
                {
                    var item = default(T);
                    if (Cast(goo, ref item))
                        list.Add(item);
                }
                return _data[index].Count > 0;
            }

            public bool SetData(int index, object data)
            {
                _component.Params.Output[index].AddVolatileData(new GH_Path(0), _iteration, data);
                return true;
            }

            public bool SetDataList(int index, IEnumerable data)
            {
                _component.Params.Output[index].AddVolatileDataList(new GH_Path(_iteration), data);
                return true;
            }

            /// <summary>The goo itself, else its value, else what its CastTo gives.</summary>
            private bool Cast<T>(IGH_Goo goo, ref T destination)
            {
                if (goo == null)
                    return false;

                if (goo is T self)
                    destination = self;
                else if (goo.ScriptVariable() is T value)
                    destination = value;
                else if (!goo.CastTo(ref destination))
                {
                    _component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Invalid cast: {goo.TypeName} » {typeof(T).Name}");
                    return false;
                }
                return true;
            }
        }
    }

    /// <summary>
    /// ToGoo has no case for strings or planes, so they end up in GH_ObjectWrapper. Grasshopper
    /// gives them their own goo (GH_String, GH_Plane).
    /// </summary>
    public static class GH_Convert
    {
        /// <summary>Wraps a plain value in the goo Grasshopper uses for its type.</summary>
        public static IGH_Goo ToGoo(object data) => data switch
        {
            null => null,
            IGH_Goo goo => goo,
            double d => new GH_Number(d),
            int i => new GH_Integer(i),
            bool b => new GH_Boolean(b),
            Point3d p => new GH_Point(p),
            Rhino.Geometry.Point p => new GH_Point(p.Location),
            Vector3d v => new GH_Vector(v),
            Line l => new GH_Line(l),
            Curve c => new GH_Curve(c),
            Mesh m => new GH_Mesh(m),
            Brep b => new GH_Brep(b),
            Surface s => new GH_Surface(s),
            MeshingParameters mp => new GH_MeshingParameters(mp),
            _ => new GH_ObjectWrapper(data),
        };

        public static IGH_GeometricGoo ToGeometricGoo(object data) =>
            ToGoo(data is IGH_Goo goo ? goo.ScriptVariable() : data) as IGH_GeometricGoo;
    }

    public interface IGH_PreviewArgs
    {
        DisplayPipeline Display { get; }
        Color WireColour { get; }
        DisplayMaterial ShadeMaterial { get; }
        int DefaultCurveThickness { get; }
    }

    /// <summary>What the canvas hands to a preview: the viewport's pipeline and the preview settings.</summary>
    public class GH_PreviewArgs : IGH_PreviewArgs
    {
        public DisplayPipeline Display { get; set; } = new();
        public Color WireColour { get; set; } = Color.FromArgb(150, 0, 0);
        public DisplayMaterial ShadeMaterial { get; set; } = new(Color.FromArgb(150, 0, 0));
        public int DefaultCurveThickness { get; set; } = 2;
    }

    public class GH_PreviewWireArgs
    {
        public GH_PreviewWireArgs(DisplayPipeline pipeline, Color color, int thickness)
        {
            Pipeline = pipeline;
            Color = color;
            Thickness = thickness;
        }

        public DisplayPipeline Pipeline { get; }
        public Color Color { get; }
        public int Thickness { get; }
    }

    public class GH_PreviewMeshArgs
    {
        public GH_PreviewMeshArgs(DisplayPipeline pipeline, DisplayMaterial material)
        {
            Pipeline = pipeline;
            Material = material;
        }

        public DisplayPipeline Pipeline { get; }
        public DisplayMaterial Material { get; }
    }

    /// <summary>Goo that draws itself in the viewport.</summary>
    public interface IGH_PreviewData
    {
        BoundingBox ClippingBox { get; }
        void DrawViewportWires(GH_PreviewWireArgs args);
        void DrawViewportMeshes(GH_PreviewMeshArgs args);
    }

    public interface IGH_PreviewObject
    {
        bool Hidden { get; set; }
        bool IsPreviewCapable { get; }
        BoundingBox ClippingBox { get; }
        void DrawViewportWires(IGH_PreviewArgs args);
        void DrawViewportMeshes(IGH_PreviewArgs args);
    }

    public interface IGH_BakeAwareObject
    {
        bool IsBakeCapable { get; }
        void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids);
        void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids);
    }

    /// <summary>Grasshopper loads a plug-in assembly through its subclass of this.</summary>
    public abstract class GH_AssemblyInfo
    {
        public virtual string Name => null;
        public virtual Bitmap Icon => null;
        public virtual string Description => null;
        public virtual Guid Id => Guid.Empty;
        public virtual string AuthorName => null;
        public virtual string AuthorContact => null;
    }
}
