/*
 * Passes the syncer's callbacks on to the downloading screen's controls. The two-argument
 * SetProgress reports hashing. The four-argument one reports a download, and the first time each
 * mod/file pair appears it also logs the pair and adds a label for it. Each call goes through
 * Invoke, which makes the worker thread wait until the UI thread has applied the change. IsBusy is
 * only a flag that Start and Stop set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SELDAVO.Interfaces;
using SELDAVO.Logging;
using SELDAVO.Screens;

namespace SELDAVO.Syncer
{
    /// <summary>
    /// Shows the syncer's work on the downloading screen: the scan on progressBarDownload, an update
    /// on progressBarOverall with its file and speed on progressBarDownload, each file in
    /// panel_UpdateDetails. Every change goes through the screen's Invoke.
    /// </summary>
    public class ProgressHandler : IUserInterface
    {
        private readonly DownloadingScreen _screen;
        private readonly ISELDAVO2Logger _logger;
        /// <summary>
        /// The mod/file pair reported last, so the log line and the label are added only when the
        /// download moves on to another file.
        /// </summary>
        private string _lastFile;

        public bool IsBusy { get; set; }
        public long TotalSize { get; set; }

        public ProgressHandler(DownloadingScreen screen, ISELDAVO2Logger logger)
        {
            _screen = screen;
            _logger = logger;
        }

        public void Start()
        {
            IsBusy = true;
        }

        public void Stop()
        {
            IsBusy = false;
        }

        public void SetProgress(string file, int percentDone)
        {
            _screen.Invoke((MethodInvoker) delegate
            {
                _screen.progressBarDownload.Value = percentDone;
                _screen.progressBarDownload.TextLeft = "CHECKING: " + file.ToUpperInvariant();
                _screen.progressBarDownload.TextRight = percentDone + "%";
            });
        }

        public void SetProgress(string task, string file, int speed, int percentDone)
        {
            _screen.Invoke((MethodInvoker) delegate
            {
                _screen.progressBarOverall.Value = percentDone;
                _screen.progressBarOverall.TextLeft = "UPDATING: " + task.ToUpperInvariant();
                _screen.progressBarOverall.TextRight = percentDone + "%";
                // Both bars get the same overall percent; only their texts differ, the lower one
                // naming the file and its speed.
                _screen.progressBarDownload.Value = percentDone;
                _screen.progressBarDownload.TextLeft = "D/L: " + file.ToUpperInvariant();
                _screen.progressBarDownload.TextRight = speed.ToString("N0") + "kbs";

                if (task + "/" + file != _lastFile)
                {
                    _lastFile = task + "/" + file;
                    _logger.Log(LogLevel.Informational, "Downloading " + _lastFile);
                    var panel = _screen.panel_UpdateDetails;
                    panel.AutoScroll = true;
                    // Each label goes 16 pixels below the one before it. AutoScrollPosition.Y is
                    // zero or negative once the panel is scrolled, so with 9 labels present and a
                    // 40-pixel scroll the next label sits at -40 + 16*9 = 104.
                    panel.Controls.Add(new Label
                    {
                        Text = _lastFile,
                        AutoSize = true,
                        Font = Styles.ListItemFont,
                        ForeColor = Color.FromArgb(229, 225, 209),
                        Location = new Point(5, panel.AutoScrollPosition.Y + 16 * panel.Controls.Count)
                    });
                }
            });
        }

        public DialogResult ShowMessageBox(string message, string title, MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            // Invoke returns the delegate's result as object, hence the cast, and the worker waits
            // for the user's answer.
            return (DialogResult) _screen.Invoke(new Func<DialogResult>(() => MessageBox.Show(_screen, message, title, buttons)));
        }
    }
}
