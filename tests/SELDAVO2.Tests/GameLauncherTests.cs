using System.IO;
using System.Threading;
using System.Threading.Tasks;
using SELDAVO.Logging;
using SELDAVO.Service;
using SELDAVO.WebApi;
using Xunit;

namespace SELDAVO2.Tests
{
    public class GameLauncherTests
    {
        /// <summary>
        /// Notes how many lines launches.log had before launching, then polls every 50 ms, for
        /// about 10 seconds at most, until the count changes. The line at index `before` is the
        /// first one this launch added.
        /// </summary>
        private static string LaunchAndRecord(StandIns standIns, GameLauncher launcher, string serverId, bool includeOptional = true, bool joinServer = true)
        {
            var before = File.Exists(standIns.Launches) ? File.ReadAllLines(standIns.Launches).Length : 0;
            launcher.Launch(serverId, includeOptional, joinServer);
            for (var tries = 0; !File.Exists(standIns.Launches) || File.ReadAllLines(standIns.Launches).Length == before; tries++)
            {
                Assert.True(tries < 200, "the Arma 3 stand-in was not started");
                Thread.Sleep(50);
            }
            return File.ReadAllLines(standIns.Launches)[before];
        }

        [Fact]
        public async Task LaunchPassesTheServersModsAndAddressOnlyWhenJoining()
        {
            // These key=value lines replace the matching lines of the default settings file, so
            // both the script-error flag and the custom command line are switched on.
            using (var standIns = new StandIns("customcommandline=-skipIntro", "showscripterrors=True"))
            {
                var logger = new SELDAVO2Logger();
                var index = new RepositoryIndexService(logger, new Clients());
                await index.Update();
                var launcher = new GameLauncher(logger, index);
                // Each mod folder path ends with a semicolon, the last one too, and the whole -mod
                // argument is wrapped in brackets like every other argument.
                var mods = $"[-mod={standIns.Mods}\\@seldavo_core;{standIns.Mods}\\@seldavo_radio;]";

                var onServer = LaunchAndRecord(standIns, launcher, "main");
                Assert.StartsWith(Path.Combine(standIns.Root, "arma3") + " " + mods + " [-showScriptErrors] [-noSplash] [-skipIntro]", onServer);
                // Joining the "main" server appends its connection arguments from the index at the
                // end of the line.
                Assert.EndsWith("[-connect=play.community.example] [-port=2302] [-cpuCount=2] [-password=recruit]", onServer);

                var noServer = LaunchAndRecord(standIns, launcher, null);
                // Equal rather than StartsWith shows that nothing follows the flags when no server
                // id is given.
                Assert.Equal(Path.Combine(standIns.Root, "arma3") + " " + mods + " [-showScriptErrors] [-noSplash] [-skipIntro]", noServer);

                // MM mode: no optional mods, no custom command line and no server.
                var mmMode = LaunchAndRecord(standIns, launcher, "main", false, false);
                // "main" is still passed here, yet no connection arguments appear, because
                // joinServer is false.
                Assert.Equal(Path.Combine(standIns.Root, "arma3") + " " + mods + " [-showScriptErrors] [-noSplash]", mmMode);
            }
        }
    }
}
