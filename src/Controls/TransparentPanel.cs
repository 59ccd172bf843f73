using System.Drawing;
using System.Windows.Forms;

namespace SELDAVO.Controls
{
    /// <summary>
    /// A panel that draws its Image over a transparent background.
    /// </summary>
    public class TransparentPanel : Panel
    {
        public Image Image { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Image != null)
            {
                e.Graphics.DrawImage(Image, ClientRectangle);
            }
        }
    }
}
