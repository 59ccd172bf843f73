/*
 * Draws a flat progress bar whose filled share is Value percent of the width, in a lighter shade
 * of the background, with one text on the left and one on the right. Each setter calls Invalidate,
 * so a change repaints at once, and double buffering keeps those repaints from flickering.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace SELDAVO.Controls
{
    /// <summary>
    /// A flat progress bar that paints its done part with TextLeft and TextRight over it.
    /// </summary>
    public class ProgressBarSELLATRA : Control
    {
        private int _value;
        private string _textLeft;
        private string _textRight;

        public TextRenderingHint TextRenderingHint { get; set; }

        public int Value
        {
            get { return _value; }
            // Clamped to 0..100 so the fill never passes the width: 150 becomes 100 and -5 becomes
            // 0.
            set { _value = value < 0 ? 0 : value > 100 ? 100 : value; Invalidate(); }
        }

        public string TextLeft
        {
            get { return _textLeft; }
            set { _textLeft = value; Invalidate(); }
        }

        public string TextRight
        {
            get { return _textRight; }
            set { _textRight = value; Invalidate(); }
        }

        public ProgressBarSELLATRA()
        {
            DoubleBuffered = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            using (var done = new SolidBrush(ControlPaint.Light(BackColor)))
            {
                // Multiplies before the integer division, so a 300-pixel bar at Value 42 fills
                // 300*42/100 = 126 pixels.
                e.Graphics.FillRectangle(done, 0, 0, Width * _value / 100, Height);
            }
            e.Graphics.TextRenderingHint = TextRenderingHint;
            // Only the left text gets an ellipsis; both texts share the whole client rectangle, so
            // they can overlap on a narrow bar.
            TextRenderer.DrawText(e.Graphics, _textLeft, Font, ClientRectangle, ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            TextRenderer.DrawText(e.Graphics, _textRight, Font, ClientRectangle, ForeColor, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
        }
    }
}
