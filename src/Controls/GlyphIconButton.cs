/*
 * Draws a text glyph as a button icon. When Glyph is set, the normal button is painted first, then
 * the glyph is drawn on top as an anti-aliased filled outline, centered in the display rectangle.
 * One brush made from ForeColor is replaced when the color changes and released on dispose.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SELDAVO.Controls
{
    /// <summary>
	/// This is an attempt to make a clone of System.Windows.Controls.Primitives
	/// be functional in winforms, for the purpose hardcoding button icons.
	/// </summary>
    class GlyphIconButton : Button
    {
        public string Glyph { get; set; }
        public Point Offset { get; set; }
        private Brush _brush { get; set; }

        public GlyphIconButton()
        {
            _brush = new SolidBrush(this.ForeColor);
            this.ForeColorChanged += GlyphIconButton_ForeColorChanged;
        }

        private void GlyphIconButton_ForeColorChanged(object sender, EventArgs e)
        {
            // The old brush is disposed before it is replaced, so a color change does not leave a
            // GDI+ brush unreleased.
            _brush.Dispose();
            _brush = new SolidBrush(this.ForeColor);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Glyph != null)
            {
                DrawCenteredText(e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _brush.Dispose();
            }
            base.Dispose(disposing);
        }

        private void DrawCenteredText(PaintEventArgs e)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddString(Glyph, Font.FontFamily, (int)Font.Style, Font.SizeInPoints, new Point(0, 0),
            StringFormat.GenericTypographic);

            Rectangle rect = Rectangle.Round(path.GetBounds());
            Rectangle displayRect = DisplayRectangle;
            // The glyph's bounds are centered in DisplayRectangle, and their own left and top
            // offset from the origin is removed. For example, a 100x40 display at 0,0 and glyph
            // bounds 3,5,20x30 give (0+50-10-3, 0+20-15-5) = (37, 0).
            Point offset = new Point(
                displayRect.Left + (displayRect.Width / 2 - rect.Width / 2) - rect.Left,
                displayRect.Top + (displayRect.Height / 2 - rect.Height / 2) - rect.Top
            );

            Matrix matrix = new Matrix();
            matrix.Translate(offset.X, offset.Y);
            path.Transform(matrix);
            matrix.Dispose();

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.FillPath(_brush, path);
            path.Dispose();
        }
    }
}
