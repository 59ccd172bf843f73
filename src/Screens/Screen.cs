using System.Drawing;
using System.Windows.Forms;

namespace SELDAVO.Screens
{
    /// <summary>
    /// Base of the screens that NavigationService puts into the main window: a content area with a
    /// title and a bottom row for the progress bars and buttons.
    /// </summary>
    public class Screen : UserControl
    {
        protected Panel panelContent;
        protected Panel panelBottom;
        protected Label labelTitle;

        public Screen()
        {
            panelContent = new Panel { Dock = DockStyle.Fill, BackColor = Color.FromArgb(34, 34, 34) };
            panelBottom = new Panel { Dock = DockStyle.Bottom, Height = 88, BackColor = Color.FromArgb(24, 24, 24) };
            labelTitle = new Label { ForeColor = Color.FromArgb(229, 225, 209) };
            panelContent.Controls.Add(panelBottom);
            panelContent.Controls.Add(labelTitle);
            Controls.Add(panelContent);
            Size = new Size(900, 390);
        }

        public virtual void InitializeScreen()
        {
        }
    }
}
