/*
 * Builds the fixed-size launcher window in code. A stretched banner is docked at the top and
 * carries the settings button, and a filling panel below it holds one screen at a time. ShowScreen
 * swaps the panel's content, and EnableSettings lets a caller turn the settings button off.
 */
using System.Drawing;
using System.Windows.Forms;
using SELDAVO.Controls;

namespace SELDAVO
{
    /// <summary>
    /// The launcher's window: the banner with the settings button on top, the current screen below.
    /// KeyPreview lets the screen see Shift while one of its controls has the focus.
    /// </summary>
    public class MainWindow : Form
    {
        private readonly PictureBox pic_Banner;
        private readonly GlyphIconButton btn_Settings;
        private readonly Panel panel_Screen;

        public MainWindow()
        {
            pic_Banner = new PictureBox { Image = Properties.Resources.primary_top, Dock = DockStyle.Top, Height = 100, SizeMode = PictureBoxSizeMode.StretchImage };
            btn_Settings = new GlyphIconButton
            {
                Glyph = "\u2699",
                Font = new Font("Segoe UI", 16f),
                ForeColor = Color.FromArgb(229, 225, 209),
                BackColor = Color.FromArgb(43, 41, 33),
                FlatStyle = FlatStyle.Flat,
                Location = new Point(856, 8),
                Size = new Size(36, 36)
            };
            btn_Settings.FlatAppearance.BorderSize = 0;
            btn_Settings.Click += delegate { new SettingsEditor().ShowDialog(this); };
            panel_Screen = new Panel { Dock = DockStyle.Fill };
            // The button is a child of the banner, so its location 856,8 is inside the 100-pixel
            // banner, near the right edge of the 900-pixel client width.
            pic_Banner.Controls.Add(btn_Settings);
            // The order of adding matters for docking: the control added later docks first, so the
            // banner takes the top 100 pixels and the panel fills the rest.
            Controls.Add(panel_Screen);
            Controls.Add(pic_Banner);

            Text = "SELDAVO2";
            ClientSize = new Size(900, 490);
            BackColor = Color.FromArgb(34, 34, 34);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            KeyPreview = true;
        }

        public void ShowScreen(Screens.Screen screen)
        {
            // Clear only detaches the previous screen; it does not dispose it.
            panel_Screen.Controls.Clear();
            screen.Dock = DockStyle.Fill;
            panel_Screen.Controls.Add(screen);
        }

        public void EnableSettings(bool enabled)
        {
            btn_Settings.Enabled = enabled;
        }
    }
}
