/*
 * Component that extracts geometry from a model's design elements. SolveInstance reads the model
 * and an optional element list, then builds ExtractGeometryArgs from the model's timestamp and the
 * document tolerance. Without the element input it collects geometry from every element in the
 * model. With it, it looks up each given element by ID and uses the model's own instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace EQlib.Plugin.Components
{
public class ExtractGeometry : GH_Component
{
    #region Methods

    public ExtractGeometry()
      : base("eq Extract Geometries", "Geometry", "", "EQ", "2 | Model")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new Parameters.ModelParameter(), "Model", "M", "", GH_ParamAccess.item);
      pManager.AddParameter(new EQlib.Plugin.Parameters.ElementParameter(), "Elements", "E", "", GH_ParamAccess.list);
      pManager[1].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Model model = null;
      var elements = new List<DesignElement>();

      if (!DA.GetData(0, ref model))
        return;

      // This is false when the optional input supplies no data, and that selects the whole model.
      var elementsSpecified = DA.GetDataList(1, elements);

      var args = new ExtractGeometryArgs(model.Timestamp)
      {
        ModelSettings = new ModelSettings()
        {
          AbsoluteTolerance = DocumentTolerance()
        }
      };

      var geometries = new List<GeometryBase>();
      if (!elementsSpecified)
      {
        foreach (var element in model.DesignElements.Values)
        {
          geometries.AddRange(element.ExtractGeometry(args));
        }
      }
      else
      {
        var ids = elements.Select(d => d.ID);
        foreach (var id in ids)
        {
          // Lookup is by ID, so geometry comes from the element stored in the model. An ID the
          // model does not hold adds nothing and raises no warning.
          if (model.DesignElements.TryGetValue(id, out var element))
          {
            geometries.AddRange(element.ExtractGeometry(args));
          }
        }
      }

      DA.SetDataList(0, geometries);
    }

    protected override System.Drawing.Bitmap Icon => Properties.Resources.eqlib_m_deconstruct_model;

    #endregion Methods

    #region Properties

    public override Guid ComponentGuid { get; } = new Guid("{8D976B9A-8D1A-43B0-9BB9-EAF970C42E2B}");

    public override GH_Exposure Exposure => GH_Exposure.primary;

    #endregion Properties
}
}
