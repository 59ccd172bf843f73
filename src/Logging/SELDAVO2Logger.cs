/*
 * Writes log entries to a file in the settings folder and tells listeners about the ones that need
 * attention. Both Log overloads end in the string overload. It appends a timestamped line under a
 * lock, so entries from several threads do not interleave. After releasing the lock, it raises
 * LogEntryAdded for Warning and Error only.
 */
using System;
using System.IO;

namespace SELDAVO.Logging
{
    public enum LogLevel
    {
        Informational,
        Warning,
        Error
    }

    public class LogEntryEventArgs : EventArgs
    {
        public string Text { get; set; }
    }

    public delegate void LogEntryAddedEventHandler(LogEntryEventArgs e);

    public interface ISELDAVO2Logger
    {
        event LogEntryAddedEventHandler LogEntryAdded;
        void Log(LogLevel level, string text);
        void Log(LogLevel level, Exception exception);
    }

    /// <summary>
    /// Appends every entry to SELDAVO2.log beside the settings file; only warnings and errors are
    /// raised through LogEntryAdded, which the screen shows as its error log.
    /// </summary>
    public class SELDAVO2Logger : ISELDAVO2Logger
    {
        private readonly object _lock = new object();
        public event LogEntryAddedEventHandler LogEntryAdded;

        public SELDAVO2Logger()
        {
            // The folder must exist before the first append, because AppendAllText creates a
            // missing file but not its directory.
            Directory.CreateDirectory(SettingsFile.Folder);
        }

        public void Log(LogLevel level, Exception exception)
        {
            Log(level, exception.ToString());
        }

        public void Log(LogLevel level, string text)
        {
            lock (_lock)
            {
                File.AppendAllText(SettingsFile.Folder + "SELDAVO2.log", DateTime.Now + " [" + level + "] " + text + Environment.NewLine);
            }
            if (level != LogLevel.Informational)
            {
                LogEntryAdded?.Invoke(new LogEntryEventArgs { Text = text });
            }
        }
    }
}
