/*
 * Extends the standard component attributes with a "Compute" button. The button is drawn 5 units
 * below the component body, 22 units high and as wide as the body. Layout enlarges Bounds to cover
 * both the body and the button. Rendering and the mouse handlers swap the body-only bounds in
 * while the base class runs, then restore the enlarged bounds. Clicking the button expires the
 * component's solution.
 */
using System.Drawing;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;

namespace EQnet.Plugin.Components.SolverComponents
{
    public class SolveComponentAttributes : GH_ComponentAttributes
    {
        private readonly IGH_Component _comp;
        /// <summary>
        /// _baseBounds holds the body alone, _trigBounds holds the button, and _thisBounds is their
        /// union.
        /// </summary>
        private RectangleF _baseBounds;
        private RectangleF _thisBounds;
        private RectangleF _trigBounds;

        public SolveComponentAttributes(IGH_Component component) : base(component)
        {
            _comp = component ?? throw new System.ArgumentNullException(nameof(component));
        }

        protected override void Layout()
        {
            // base.Layout must run first, because it sets Bounds to the body rectangle that the
            // button is placed beneath.
            base.Layout();

            _baseBounds  = Bounds;
            _trigBounds  = new RectangleF(Bounds.X, Bounds.Bottom + 5, Bounds.Width,  22);
            _thisBounds  = RectangleF.Union(Bounds, _trigBounds);

            // The enlarged bounds make the canvas treat the button area as part of the object when
            // selecting and hit-testing.
            Bounds = _thisBounds;
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            // The base class draws with the body-only bounds, so the body keeps its normal size
            // and the button area is left free.
            Bounds = _baseBounds;
            base.Render(canvas, graphics, channel);
            Bounds = _thisBounds;

            if (channel != GH_CanvasChannel.Objects)
                return;

            // The height is zero until Layout has run, so nothing is drawn or clicked before that.
            if (_trigBounds.Height <= 0) 
                return;

            var trigText = "Compute";
            // The capsule is disposed as soon as it has been drawn.
            using var trigCapsule = GH_Capsule.CreateTextCapsule(_trigBounds, _trigBounds, GH_Palette.Normal, trigText);
            
            trigCapsule.Render(graphics, Selected, _comp.Locked, _comp.Hidden);
        }

        /// <summary>
        /// Double-clicks are always consumed, so the base double-click behaviour never runs.
        /// </summary>
        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            return GH_ObjectResponse.Handled;
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (_trigBounds.Height > 0 && _trigBounds.Contains(e.CanvasLocation))
            {
                // ExpireSolution(true) expires the component and requests a new solution, which
                // runs SolveInstance again.
                _comp.ExpireSolution(true);
                return GH_ObjectResponse.Handled;
            }

            // Clicks outside the button go to the base class using the body bounds, as in Render.
            Bounds = _baseBounds;
            var response = base.RespondToMouseDown(sender, e);
            Bounds = _thisBounds;

            return response;
        }

        public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            Bounds = _baseBounds;
            var response = base.RespondToMouseMove(sender, e);
            Bounds = _thisBounds;

            return response;
        }

        public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            Bounds = _baseBounds;
            var response = base.RespondToMouseUp(sender, e);
            Bounds = _thisBounds;

            return response;
        }
    }
}
