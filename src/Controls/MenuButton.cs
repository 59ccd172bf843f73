using System;
using System.Drawing;
using System.Windows.Forms;

namespace SELDAVO.Controls
{
    /// <summary>
    /// A button that opens its Menu under itself when clicked.
    /// </summary>
    public class MenuButton : Button
    {
        public ContextMenuStrip Menu { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Menu?.Show(this, new Point(0, Height));
        }
    }
}
