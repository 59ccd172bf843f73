/*
 * Builds the command line for starting the game with a server's mods and switches from the
 * settings file, then starts the game executable. It asks the repository index service for the
 * active mod folders and looks the target server up in that service's index for connection
 * details. Only one method is involved, and it runs in one pass: choose the executable, build the
 * mod list, add flags and custom arguments, add server connection arguments, normalise
 * backslashes, start the process.
 */
using System.Diagnostics;
using System.Linq;
using System.IO;
using System;
using SELDAVO.Interfaces;
using SELDAVO.Logging;

namespace SELDAVO.Service
{
    class GameLauncher : IGameLauncher
    {
        private ISELDAVO2Logger _logger;
        private IRepositoryIndexService _index;

        public GameLauncher(ISELDAVO2Logger logger, IRepositoryIndexService index)
        {
            _index = index;
            _logger = logger;
        }
        
        public void Launch(string serverId, bool includeOptional = true, bool joinServer = true, bool offline = false)
        {
            var commandString = "";

            var modFolders = _index.GetServerMods(serverId, includeOptional).Select(t => t.FolderName).ToList();

            // The path is lower-cased here, so the file-name check below ignores case, and the
            // folder taken from it is lower-case as well.
            var exe = SettingsFile.GetSetting("arma3exe", "").ToLowerInvariant();
            var folder = Path.GetDirectoryName(exe);
            // On a 64-bit OS, a configured arma3.exe is swapped for arma3_x64.exe in the same
            // folder; any other executable name is used as it is.
            if (Environment.Is64BitOperatingSystem && Path.GetFileName(exe) == "arma3.exe")
            {
                exe = Path.Combine(folder, "arma3_x64.exe");
            }


            string modString = "";

            // When the mod folder setting is the game folder, mods are named by bare folder name;
            // otherwise each gets the mod folder as a prefix. Example: modfolder "D:\Mods" with
            // mods "@a" and "@b" gives -mod="D:\Mods\@a;D:\Mods\@b;".
            string parentRelativePath = (folder.ToLowerInvariant() == SettingsFile.GetSetting("modfolder", "").ToLowerInvariant()) ? "" : SettingsFile.GetSetting("modfolder", "") + "\\";

            foreach (var m in modFolders)
            {
                var modName = m.Trim();
                modString = modString + parentRelativePath + modName + ";";
            }

            // With no mods, the -mod switch is left out entirely.
            if (modString.Length > 0)
            {
                commandString = commandString + "-mod=\"" + modString + "\"";
            }


            commandString += (bool.Parse(SettingsFile.GetSetting("showscripterrors", ""))) ? " -showScriptErrors" : "";
            commandString += (bool.Parse(SettingsFile.GetSetting("nologs", ""))) ? " -noLogs" : "";
            commandString += (bool.Parse(SettingsFile.GetSetting("nosplash", ""))) ? " -noSplash" : "";
            commandString += (bool.Parse(SettingsFile.GetSetting("defaultworldempty", ""))) ? " -world=empty" : "";
            commandString += (bool.Parse(SettingsFile.GetSetting("enableht", ""))) ? " -enableHT" : "";

            var customCommandLine = SettingsFile.GetSetting("customcommandline", "");

            // The custom command line is added only when optional mods are included.
            if (!string.IsNullOrWhiteSpace(customCommandLine) & includeOptional)
            {
                commandString = commandString + " " + customCommandLine;
            }

            if (!string.IsNullOrWhiteSpace(serverId) & joinServer)
            {
                var server = _index.Index.Servers.FirstOrDefault(t => t.ServerId == serverId);
                if (server == null) {
                    _logger.Log(LogLevel.Error, "Server not found: " + serverId);
                } else {
                    // The server's own client arguments follow the port, and the password, if one
                    // is set, comes last.
                    commandString = commandString + " -connect=" + server.Address + " -port=" + server.Port + " " + server.CustomClientCommandLine;
                    if (!string.IsNullOrWhiteSpace(server.Password))
                    {
                        commandString = commandString + " -password=" + server.Password;
                    }
                }

            }

            // Each Replace pass halves a run of doubled backslashes, so a run of four becomes two
            // after the first pass and one after the second.
            commandString = commandString.Replace("\\\\", "\\").Replace("\\\\", "\\");

            // Shell execute with the runas verb starts the game elevated, in its own folder,
            // without waiting for it to exit.
            Process.Start(new ProcessStartInfo() { Arguments = commandString, FileName = exe, WorkingDirectory = folder, UseShellExecute = true, Verb = "runas" });


        }
    }
}
