/*
 * Edits the settings file as raw text in a modal dialog. The box is filled through
 * SettingsFile.ReadLines when the dialog is built, so a missing file is first created from the
 * defaults. Save overwrites the whole file with the box's lines, and the button's OK result closes
 * the dialog.
 */
using System.IO;
using System.Windows.Forms;

namespace SELDAVO
{
    /// <summary>
    /// The settings file's key=value lines in a text box; Save writes them back.
    /// </summary>
    public class SettingsEditor : Form
    {
        private readonly TextBox txt_Settings;

        public SettingsEditor()
        {
            txt_Settings = new TextBox { Multiline = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Both, WordWrap = false, Lines = SettingsFile.ReadLines() };
            var btn_Save = new Button { Text = "Save", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            btn_Save.Click += delegate { File.WriteAllLines(SettingsFile.FilePath, txt_Settings.Lines); };
            Controls.Add(txt_Settings);
            Controls.Add(btn_Save);
            Text = "SELDAVO2 Settings";
            Width = 600;
            Height = 320;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
