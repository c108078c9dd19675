/*
 * Grasshopper component that gathers design elements into a Model. SolveInstance reads the
 * flattened element list, builds ModelSettings whose absolute tolerance is the Rhino document
 * tolerance, and passes both to Model.Create, returning the model as a single item.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;

namespace EQlib.Plugin.Components
{
public class ConstructModel : GH_Component
{
    #region Constructors

    public ConstructModel()
      : base("eq Model", "Model", "", "EQ", "2 | Model")
    { }

    #endregion Constructors

    #region Properties

    public override Guid ComponentGuid { get; } = new Guid("{8E35655F-594B-419B-97E3-D63DF23515B7}");

    public override GH_Exposure Exposure => GH_Exposure.primary;

    #endregion Properties

    #region Methods

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new Parameters.ElementParameter(), "Elements", "E", "", GH_ParamAccess.list);
      // Flattening merges every input branch into one list, so all connected elements go into a
      // single Model instead of one Model per branch.
      pManager[0].DataMapping = GH_DataMapping.Flatten;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new Parameters.ModelParameter(), "Model", "M", "", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var elements = new List<DesignElement>();

      // When the list input yields no data, the component returns without producing a model.
      if (!DA.GetDataList(0, elements))
        return;

      var settings = new ModelSettings()
      {
        AbsoluteTolerance = DocumentTolerance()
      };

      var model = Model.Create(elements, settings);

      DA.SetData(0, model);
    }

    protected override System.Drawing.Bitmap Icon => Properties.Resources.eqlib_m_model;

    #endregion Methods
}
}
