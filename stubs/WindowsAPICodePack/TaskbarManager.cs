// Stand-in for Microsoft.WindowsAPICodePack.Taskbar: no package registry here serves it and these
// machines have no Windows taskbar. It keeps the state that it is given.
namespace Microsoft.WindowsAPICodePack.Taskbar
{
    public enum TaskbarProgressBarState
    {
        NoProgress,
        Indeterminate,
        Normal,
        Error,
        Paused
    }

    public class TaskbarManager
    {
        public static TaskbarManager Instance { get; } = new TaskbarManager();

        public TaskbarProgressBarState ProgressState { get; private set; }

        public void SetProgressState(TaskbarProgressBarState state)
        {
            ProgressState = state;
        }
    }
}
