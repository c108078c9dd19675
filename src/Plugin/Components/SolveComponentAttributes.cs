/*
 * Canvas attributes that add a Compute button below a component's box. Layout records the
 * component's own bounds, a 22-unit-high button strip 5 units below them and the union of the two,
 * and leaves the union as Bounds so the canvas treats the whole area as the object. Render and the
 * mouse handlers set Bounds back to the base rectangle while the base class runs, then restore the
 * union. A click inside the strip expires the solution and requests a recompute, and double-clicks
 * are swallowed.
 */
using System;
using System.Drawing;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;

namespace EQlib.Plugin.Components
{
public class SolveComponentAttributes : GH_ComponentAttributes
{
    #region Fields

    /// <summary>
    /// Used to expire the solution and to read the Locked and Hidden states when drawing the
    /// button.
    /// </summary>
    private readonly IGH_Component _comp;

    private RectangleF _baseBounds;

    private RectangleF _thisBounds;

    private RectangleF _trigBounds;

    #endregion Fields

    #region Constructors

    public SolveComponentAttributes(IGH_Component component)
      : base(component)
    {
      _comp = component ?? throw new ArgumentNullException(nameof(component));
    }

    #endregion Constructors

    #region Methods

    protected override void Layout()
    {
      base.Layout();

      // The base rectangle must be saved before Bounds is replaced, because the handlers restore
      // it for the base class.
      _baseBounds = Bounds;
      _trigBounds = new RectangleF(Bounds.X, Bounds.Bottom + 5.0f, Bounds.Width, 22.0f);

      _thisBounds = RectangleF.Union(Bounds, _trigBounds);
      Bounds = _thisBounds;
    }

    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      // The base class lays out the body and its parameters from Bounds, so it must see the base
      // rectangle and not the union that includes the button.
      Bounds = _baseBounds;
      base.Render(canvas, graphics, channel);
      Bounds = _thisBounds;

      // The button is drawn only in the Objects channel, with the body, so it is painted once per
      // redraw and not covered by objects drawn after the wires.
      if (channel != GH_CanvasChannel.Objects || _trigBounds.Height <= 0.0)
        return;

      using GH_Capsule capsule = GH_Capsule.CreateTextCapsule(_trigBounds, _trigBounds, GH_Palette.Normal, "Compute");
      capsule.Render(graphics, Selected, _comp.Locked, _comp.Hidden);
    }

    public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      // Returning Handled consumes every double-click, so the base-class double-click behaviour
      // never runs.
      return GH_ObjectResponse.Handled;
    }

    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (_trigBounds.Height > 0.0 && _trigBounds.Contains(e.CanvasLocation))
      {
        // Passing true asks Grasshopper to recompute immediately.
        _comp.ExpireSolution(true);
        return GH_ObjectResponse.Handled;
      }
      else
      {
        // Clicks outside the button go to the base class, which sees the base rectangle, as in the
        // other handlers.
        Bounds = _baseBounds;
        GH_ObjectResponse response = base.RespondToMouseDown(sender, e);
        Bounds = _thisBounds;
        return response;
      }
    }

    public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      Bounds = _baseBounds;
      GH_ObjectResponse response = base.RespondToMouseMove(sender, e);
      Bounds = _thisBounds;
      return response;
    }

    public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      Bounds = _baseBounds;
      GH_ObjectResponse response = base.RespondToMouseUp(sender, e);
      Bounds = _thisBounds;
      return response;
    }

    #endregion Methods
}
}
