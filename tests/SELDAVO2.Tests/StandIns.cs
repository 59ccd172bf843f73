using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SELDAVO;
using SELDAVO.Interfaces;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SELDAVO2.Tests
{
    /// <summary>
    /// stubs/server.py on a copy of stubs/data as the HTTP proxy, and LocalAppData, the settings
    /// file, the mod folder and the Arma 3 stand-in in a fresh folder on an all-lowercase path.
    /// </summary>
    public sealed class StandIns : IDisposable
    {
        /// <summary>
        /// Each instance gets its own folder name, so the copies made in the constructor never find
        /// existing files.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "seldavo2-test-" + Guid.NewGuid().ToString("n"));
        /// <summary>
        /// Shared by the stderr callback thread and the test thread, so reads and writes lock on
        /// it.
        /// </summary>
        public readonly StringBuilder Requests = new StringBuilder();
        private readonly Process _server;

        public string Data => Path.Combine(Root, "data");
        public string Mods => Path.Combine(Root, "mods");
        public string Teamspeak => Path.Combine(Root, "teamspeak");
        public string Launches => Path.Combine(Root, "arma3", "launches.log");

        /// <param name="settings">key=value lines that take the place of the default file's.</param>
        public StandIns(params string[] settings)
        {
            // Walks up from the test binaries' folder until it reaches the folder that holds
            // stubs/server.py.
            var repo = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(repo, "stubs", "server.py")))
            {
                repo = Path.GetDirectoryName(repo);
            }
            Copy(Path.Combine(repo, "stubs", "data"), Data);
            Copy(Path.Combine(repo, "stubs", "arma3"), Path.Combine(Root, "arma3"));
            Directory.CreateDirectory(Mods);
            // Must be set before SettingsFile.Folder is used, because the settings folder is
            // created under this LocalAppData.
            Environment.SetEnvironmentVariable("LocalAppData", Path.Combine(Root, "appdata"));
            Directory.CreateDirectory(SettingsFile.Folder);
            // The caller's settings come before these three, so a caller who gives the same key
            // wins.
            settings = settings.Concat(new[] { "modfolder=" + Mods, "arma3exe=" + Path.Combine(Root, "arma3", "arma3.exe"), "teamspeakfolder=" + Teamspeak }).ToArray();
            // Each default line is replaced by the first setting whose text before '=' matches its
            // key. For example, "showscripterrors=True" replaces the default showscripterrors
            // line. A setting whose key is not in the default file is dropped.
            File.WriteAllLines(SettingsFile.FilePath, File.ReadAllLines(Path.Combine(repo, "src", "settings.default"))
                .Select(line => settings.FirstOrDefault(setting => setting.Split('=')[0] == line.Split('=')[0]) ?? line));

            // Binding to port 0 makes the system pick a free port, which is then released so the
            // Python server can take it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint) listener.LocalEndpoint).Port;
            listener.Stop();
            _server = Process.Start(new ProcessStartInfo("python3", $"\"{Path.Combine(repo, "stubs", "server.py")}\" --data \"{Data}\" --port {port}")
            {
                UseShellExecute = false,
                RedirectStandardError = true
            });
            // The callback runs on another thread. Each stderr line becomes one line in Requests.
            _server.ErrorDataReceived += (sender, e) => { lock (Requests) Requests.AppendLine(e.Data); };
            _server.BeginErrorReadLine();
            // Web requests that use the default proxy go to the stub server, which answers them
            // from the copied data.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
            // Waits up to about 5 seconds (100 tries at 50 ms) for the server to log "listening".
            for (var tries = 0; !Requests.ToString().Contains("listening"); tries++)
            {
                Assert.True(tries < 100, "stubs/server.py did not start");
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Counts stderr lines that contain the text. SyncerTests matches lines of the form "file
        /// Range:range status".
        /// </summary>
        public int RequestsFor(string text)
        {
            lock (Requests)
            {
                return Requests.ToString().Split('\n').Count(line => line.Contains(text));
            }
        }

        private static void Copy(string source, string target)
        {
            foreach (var path in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                // Cuts off the source path and its separator to keep the relative path, then
                // rebuilds it under the target.
                var destination = Path.Combine(target, path.Substring(source.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(destination));
                File.Copy(path, destination);
            }
        }

        public void Dispose()
        {
            // The server must be stopped and gone before the root can be deleted.
            _server.Kill();
            _server.WaitForExit();
            Directory.Delete(Root, true);
        }
    }

    /// <summary>
    /// The syncer's user interface where no screen is shown.
    /// </summary>
    public class NoScreen : IUserInterface
    {
        public bool IsBusy { get; set; }

        public void SetProgress(string file, int percentDone)
        {
        }

        public void SetProgress(string task, string file, int speed, int percentDone)
        {
        }

        /// <summary>
        /// Always answers OK, so any prompt during a sync carries on as if the user had accepted.
        /// </summary>
        public DialogResult ShowMessageBox(string message, string title, MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            return DialogResult.OK;
        }
    }
}
