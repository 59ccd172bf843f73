/*
 * Tests RepositoryIndexService against the stub server. Update loads the server list and saves the
 * first server's mods to default.modset. GetServerMods uses those defaults when the server id is
 * null. For a named server it adds an optional mod only when optional.modset lists it and optional
 * mods are requested.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SELDAVO;
using SELDAVO.Logging;
using SELDAVO.Service;
using SELDAVO.WebApi;
using Xunit;

namespace SELDAVO2.Tests
{
    public class RepositoryIndexServiceTests
    {
        [Fact]
        public async Task UpdateSavesTheFirstServersModsAsTheDefaultMods()
        {
            using (new StandIns())
            {
                var index = new RepositoryIndexService(new SELDAVO2Logger(), new Clients());
                await index.Update();

                // Servers keep the order in which the served index lists them.
                Assert.Equal(new[] { "Main Operations", "Training Grounds" }, index.Index.Servers.Select(t => t.Name));
                // default.modset holds one folder name per line, taken from the first server.
                Assert.Equal(new[] { "@seldavo_core", "@seldavo_radio" }, File.ReadAllLines(SettingsFile.Folder + "default.modset"));
                Assert.Equal(new[] { "@seldavo_core", "@seldavo_radio" }, index.GetServerMods(null).Select(t => t.FolderName));
            }
        }

        [Fact]
        public async Task AnOptionalModCountsOnlyWhenOptionalModsetNamesIt()
        {
            using (new StandIns())
            {
                var index = new RepositoryIndexService(new SELDAVO2Logger(), new Clients());
                await index.Update();

                // The name is written in upper case, yet it matches @seldavo_optional, so the
                // lookup ignores case.
                File.WriteAllLines(SettingsFile.Folder + "optional.modset", new[] { "@SELDAVO_OPTIONAL" });
                Assert.Contains("@seldavo_optional", index.GetServerMods("main").Select(t => t.FolderName));
                // A false second argument leaves optional mods out, whatever optional.modset
                // holds.
                Assert.DoesNotContain("@seldavo_optional", index.GetServerMods("main", false).Select(t => t.FolderName));

                File.WriteAllLines(SettingsFile.Folder + "optional.modset", new[] { "@seldavo_other" });
                Assert.DoesNotContain("@seldavo_optional", index.GetServerMods("main").Select(t => t.FolderName));
            }
        }
    }
}
