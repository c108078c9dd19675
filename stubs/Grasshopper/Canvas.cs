// Stand-in for Grasshopper's canvas (Grasshopper.GUI, Grasshopper.GUI.Canvas) and component
// attributes (Grasshopper.Kernel.Attributes): the canvas draws on a System.Drawing.Graphics (a
// bitmap's, say), lays out a component as a box with one row per parameter, and passes mouse
// events to its attributes through the public RespondToMouse… methods.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.GUI
{
    public class GH_CanvasMouseEvent
    {
        public GH_CanvasMouseEvent(PointF canvasLocation) { CanvasLocation = canvasLocation; }

        public PointF CanvasLocation { get; }
    }
}

namespace Grasshopper.GUI.Canvas
{
    public enum GH_CanvasChannel { First, Groups, Wires, Objects, Overlay, Last }

    public enum GH_ObjectResponse { Ignore, Capture, Release, Handled }

    public enum GH_Palette { Normal, Hidden, Locked, Warning, Error, Black, White, Grey }

    public class GH_Canvas
    {
        public GH_Canvas(Graphics graphics) { Graphics = graphics; }

        public Graphics Graphics { get; }
    }

    /// <summary>
    /// A rounded box with centred text, as components and buttons are drawn. Disposable as in
    /// Grasshopper; this one holds no resources between renders.
    /// </summary>
    public class GH_Capsule : IDisposable
    {
        private GH_Capsule(RectangleF box, RectangleF textBox, GH_Palette palette, string text)
        {
            Box = box;
            TextBox = textBox;
            Palette = palette;
            Text = text;
        }

        public RectangleF Box { get; }
        public RectangleF TextBox { get; }
        public GH_Palette Palette { get; }
        public string Text { get; }

        public static GH_Capsule CreateTextCapsule(RectangleF box, RectangleF textbox, GH_Palette palette, string text) =>
            new GH_Capsule(box, textbox, palette, text);

        public void Dispose() { }

        public void Render(Graphics graphics, bool selected, bool locked, bool hidden)
        {
            var fill = (locked ? GH_Palette.Locked : hidden && Palette == GH_Palette.Normal ? GH_Palette.Hidden : Palette) switch
            {
                GH_Palette.Hidden => Color.FromArgb(140, 140, 140),
                GH_Palette.Locked => Color.FromArgb(110, 110, 110),
                GH_Palette.Warning => Color.FromArgb(255, 140, 0),
                GH_Palette.Error => Color.FromArgb(200, 0, 0),
                GH_Palette.Black => Color.Black,
                GH_Palette.White => Color.White,
                GH_Palette.Grey => Color.Gray,
                _ => Color.FromArgb(200, 200, 200),
            };
            if (selected)
                fill = Color.FromArgb(fill.R / 2, 100 + fill.G / 2, fill.B / 2);

            var r = Math.Min(3f, Math.Min(Box.Width, Box.Height) / 2);
            using var path = new GraphicsPath();
            path.AddArc(Box.Left, Box.Top, 2 * r, 2 * r, 180, 90);
            path.AddArc(Box.Right - 2 * r, Box.Top, 2 * r, 2 * r, 270, 90);
            path.AddArc(Box.Right - 2 * r, Box.Bottom - 2 * r, 2 * r, 2 * r, 0, 90);
            path.AddArc(Box.Left, Box.Bottom - 2 * r, 2 * r, 2 * r, 90, 90);
            path.CloseFigure();

            using var brush = new SolidBrush(fill);
            graphics.FillPath(brush, path);
            graphics.DrawPath(Pens.Black, path);

            if (string.IsNullOrEmpty(Text))
                return;
            using var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            using var font = new Font(FontFamily.GenericSansSerif, 7);
            graphics.DrawString(Text, font, fill.GetBrightness() < 0.4 ? Brushes.White : Brushes.Black, TextBox, format);
        }
    }
}

namespace Grasshopper.Kernel
{
    public interface IGH_Attributes
    {
        PointF Pivot { get; set; }
        RectangleF Bounds { get; set; }
        bool Selected { get; set; }
        void PerformLayout();
        void RenderToCanvas(GH_Canvas canvas, GH_CanvasChannel channel);
        GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e);
        GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e);
        GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e);
        GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e);
    }
}

namespace Grasshopper.Kernel.Attributes
{
    /// <summary>
    /// A component's box on the canvas at Pivot: 20 units per row of parameters, coloured by its
    /// runtime messages and labelled with its nickname. The plain box takes no mouse events.
    /// </summary>
    public class GH_ComponentAttributes : IGH_Attributes
    {
        public GH_ComponentAttributes(IGH_Component component) { Owner = component; }

        public IGH_Component Owner { get; }
        public PointF Pivot { get; set; }
        public RectangleF Bounds { get; set; }
        public bool Selected { get; set; }

        public void PerformLayout() => Layout();

        public void RenderToCanvas(GH_Canvas canvas, GH_CanvasChannel channel) => Render(canvas, canvas.Graphics, channel);

        protected virtual void Layout()
        {
            var rows = Math.Max(1, Math.Max(Owner.Params.Input.Count, Owner.Params.Output.Count));
            // The width is fixed at 120 here. Grasshopper sizes a component's box from its
            // nickname and parameter names.
            Bounds = new RectangleF(Pivot.X, Pivot.Y, 120, 20 * rows);
        }

        protected virtual void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            if (channel != GH_CanvasChannel.Objects)
                return;

            var palette = Owner.RuntimeMessages(GH_RuntimeMessageLevel.Error).Count > 0 ? GH_Palette.Error
                : Owner.RuntimeMessages(GH_RuntimeMessageLevel.Warning).Count > 0 ? GH_Palette.Warning
                : GH_Palette.Normal;
            GH_Capsule.CreateTextCapsule(Bounds, Bounds, palette, Owner.NickName).Render(graphics, Selected, Owner.Locked, Owner.Hidden);
        }

        public virtual GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e) => GH_ObjectResponse.Ignore;

        public virtual GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e) => GH_ObjectResponse.Ignore;

        public virtual GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e) => GH_ObjectResponse.Ignore;

        public virtual GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e) => GH_ObjectResponse.Ignore;
    }
}
