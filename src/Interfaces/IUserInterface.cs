/*
 * Contract for the user interface. It extends IProgressHandler with a busy flag, progress by task,
 * file, speed and percent, and message boxes that return the user's choice.
 */
using ChecksumDB;
using System.Windows.Forms;

namespace SELDAVO.Interfaces
{
    public interface IUserInterface : IProgressHandler
    {
        bool IsBusy { get; set; }
        void SetProgress(string task, string file, int speed, int percentDone);
        DialogResult ShowMessageBox(string message, string title, MessageBoxButtons buttons = MessageBoxButtons.OK);
    }
}
