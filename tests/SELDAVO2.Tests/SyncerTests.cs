/*
 * Tests SELDAVO2Syncer against the stub repository. FindChanges compares the local mod folder with
 * the served files. Update downloads, replaces or deletes files until the local copy matches, with
 * the Mods folder serving as both the mod folder and the Arma 3 folder. Each step builds a new
 * syncer on the same StandIns, so results carry over only through the files on disk. The
 * pboPatching theory counts requests in the stub server's log to tell single-block range downloads
 * from whole-file downloads.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SELDAVO.Logging;
using SELDAVO.Syncer;
using SELDAVO.WebApi;
using Xunit;

namespace SELDAVO2.Tests
{
    public class SyncerTests
    {
        private static SELDAVO2Syncer Syncer(StandIns standIns, bool pboPatching = true)
        {
            // The temp folder lies inside the mod folder, and the two booleans before pboPatching
            // are fixed for every test.
            return new SELDAVO2Syncer(new Clients(), new NoScreen(), new SELDAVO2Logger(), standIns.Mods, standIns.Teamspeak,
                standIns.Mods, Path.Combine(standIns.Mods, "SELDAVO2Temp"), true, false, pboPatching);
        }

        private static byte[] Served(StandIns standIns, string path)
        {
            // Returns the bytes the stub server hands out for a repository path.
            return File.ReadAllBytes(Path.Combine(standIns.Data, "repository", path));
        }

        [Fact]
        public async Task ScanCountsWhatIsMissingAndUpdateBringsTheModsInStep()
        {
            using (var standIns = new StandIns())
            {
                var changes = await Syncer(standIns).FindChanges();
                // @seldavo_server (5) runs on the server alone.
                Assert.Equal(new int?[] { 1, 2, 3, 4 }, changes.Select(t => t.ModId));
                // Nothing is present locally yet, so the first mod's download size is the sum of
                // its two served files.
                Assert.Equal(Served(standIns, "@seldavo_core/addons/seldavo_core.pbo").Length + Served(standIns, "@seldavo_core/mod.cpp").Length,
                    changes[0].BytesToDownload);

                await Syncer(standIns).Update(new[] { "@seldavo_core", "@seldavo_radio" });

                changes = await Syncer(standIns).FindChanges();
                // Only the first and third entries, core and radio, were updated, so only they
                // have nothing left to download.
                Assert.Equal(new[] { true, false, true, false }, changes.Select(t => t.BytesToDownload == 0));
                // The radio mod's teamspeak files go to the TeamSpeak folder, and its userconfig
                // files go under the Arma 3 folder, which here is Mods.
                Assert.Equal(Served(standIns, "@seldavo_radio/teamspeak/plugins/seldavo_radio.dll"),
                    File.ReadAllBytes(Path.Combine(standIns.Teamspeak, "plugins", "seldavo_radio.dll")));
                Assert.Equal(Served(standIns, "@seldavo_radio/userconfig/seldavo_radio/settings.hpp"),
                    File.ReadAllBytes(Path.Combine(standIns.Mods, "userconfig", "seldavo_radio", "settings.hpp")));
            }
        }

        [Fact]
        public async Task UpdateReplacesADifferingFileAndDeletesAnUnlistedOne()
        {
            using (var standIns = new StandIns())
            {
                await Syncer(standIns).Update(new[] { "@seldavo_maps" });
                // Changes one listed file and adds one unlisted file, so the second Update must
                // restore the first and delete the second.
                File.WriteAllText(Path.Combine(standIns.Mods, "@seldavo_maps", "mod.cpp"), "name = \"Changed\";");
                File.WriteAllText(Path.Combine(standIns.Mods, "@seldavo_maps", "addons", "retired.pbo"), "old");

                await Syncer(standIns).Update(new[] { "@seldavo_maps" });

                Assert.Equal(Served(standIns, "@seldavo_maps/mod.cpp"), File.ReadAllBytes(Path.Combine(standIns.Mods, "@seldavo_maps", "mod.cpp")));
                Assert.False(File.Exists(Path.Combine(standIns.Mods, "@seldavo_maps", "addons", "retired.pbo")));
            }
        }

        [Theory]
        [InlineData(true, 1, 1)]
        [InlineData(false, 0, 2)]
        public async Task AChangedPboGetsOnlyItsChangedBlockWhenPatching(bool pboPatching, int blockRequests, int wholeRequests)
        {
            using (var standIns = new StandIns())
            {
                await Syncer(standIns).Update(new[] { "@seldavo_core" });
                var served = Path.Combine(standIns.Data, "repository", "@seldavo_core", "addons", "seldavo_core.pbo");
                var bytes = File.ReadAllBytes(served);
                // Offset 1536 * 1024 = 1,572,864 lies in the second 1 MiB block, bytes 1,048,576
                // to 2,097,151, which is the range expected in the log.
                bytes[1536 * 1024] ^= 0xFF;
                File.WriteAllBytes(served, bytes);

                await Syncer(standIns, pboPatching).Update(new[] { "@seldavo_core" });

                Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(standIns.Mods, "@seldavo_core", "addons", "seldavo_core.pbo")));
                // The first Update always fetches the whole file once. With patching, the second
                // Update asks only for the changed block (206); without it, the whole file is
                // fetched again (200), making two.
                Assert.Equal(blockRequests, standIns.RequestsFor("seldavo_core.pbo Range:bytes=1048576-2097151 206"));
                Assert.Equal(wholeRequests, standIns.RequestsFor("seldavo_core.pbo Range:- 200"));
            }
        }

        [Fact]
        public async Task UpdateFailsWhenAFileStandsWhereTheTempFolderGoes()
        {
            using (var standIns = new StandIns())
            {
                // A plain file sits at the temp folder path, so the folder cannot be created there
                // and Update throws an IOException or a subclass of it.
                File.WriteAllText(Path.Combine(standIns.Mods, "SELDAVO2Temp"), "");
                await Assert.ThrowsAnyAsync<IOException>(() => Syncer(standIns).Update(new[] { "@seldavo_core" }));
            }
        }
    }
}
