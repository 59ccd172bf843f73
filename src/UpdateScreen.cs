/*
 * A small fixed dialog that asks whether to install a new version. Both buttons carry a
 * DialogResult, so clicking either closes a modal ShowDialog with that answer. AcceptButton and
 * CancelButton map Enter to Yes and Escape to No.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SELDAVO
{
    /// <summary>
    /// Asks whether to install the new version: Yes or No.
    /// </summary>
    public class UpdateScreen : Form
    {
        public UpdateScreen()
        {
            var label = new Label { Text = "A new version of SELDAVO2 is available. Update now?", Location = new Point(12, 20), Size = new Size(360, 40) };
            var btn_Yes = new Button { Text = "Yes", DialogResult = DialogResult.Yes, Location = new Point(212, 70) };
            var btn_No = new Button { Text = "No", DialogResult = DialogResult.No, Location = new Point(297, 70) };
            Controls.AddRange(new Control[] { label, btn_Yes, btn_No });
            AcceptButton = btn_Yes;
            CancelButton = btn_No;
            Text = "SELDAVO2 Update";
            ClientSize = new Size(384, 105);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
