/*
 * Holds the current repository index and turns it into lists of mods for launching.
 * GetAllServerMods resolves a server to its mod set and then to mod entries that run on clients.
 * GetServerMods splits that list into required mods and the optional ones the user enabled in
 * optional.modset. A blank server id falls back to the folder names stored in default.modset.
 * Update replaces the index from the web client and then calls SaveDefaultMods, which writes the
 * first server's active mods to default.modset so the blank-id path has a list to use.
 */
using System;
using SELDAVO.Interfaces;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SELDAVO.Logging;
using SELDAVO.WebApi;
namespace SELDAVO.Service
{
    class RepositoryIndexService : IRepositoryIndexService
    {
        private ISELDAVO2Logger _logger;
        private Clients _clients;
        /// <summary>
        /// Starts empty and is replaced only by Update, so lookups before the first Update find
        /// nothing.
        /// </summary>
        public RepositoryIndexViewModel Index { get; private set; } = new RepositoryIndexViewModel();

        public RepositoryIndexService(ISELDAVO2Logger logger, Clients clients)
        {
            _logger = logger;
            _clients = clients;
        }

        public List<ModViewModel> GetAllServerMods(string serverId)
        {
            IEnumerable<ModViewModel> serverMods;
            // A blank server id means every mod in the index, with no mod set lookup.
            if (string.IsNullOrWhiteSpace(serverId))
            {
                serverMods = Index.Mods;
            }
            else
            {
                var server = Index.Servers.FirstOrDefault(t => t.ServerId == serverId);
                if (server == null)
                {
                    // Unknown servers and mod sets throw here instead of returning an empty list,
                    // so callers see the error.
                    throw new Exception("Server not found: " + serverId);
                }
                var serverModSet = Index.ModSets.FirstOrDefault(t => t.ModSetId == server.ModSetId);
                if (serverModSet == null)
                {
                    throw new Exception("Mod Set " + server.ModSetId + " not found for " + serverId);
                }

                // Mod ids missing from the index map to null and are removed by the filter below.
                serverMods = serverModSet.Mods.Select(modId => Index.Mods.FirstOrDefault(t => t.ModId == modId));

            }

            // Only mods flagged to run on clients are kept, on both branches.
            serverMods = serverMods.Where(t => t != null && t.RunOnClients == true);

            return serverMods.ToList();
        }

        private List<ModViewModel> GetSelectedOptionalModsForServer(string serverId)
        {
            IEnumerable<ModViewModel> serverMods = GetAllServerMods(serverId).Where(t => t.Optional == true);

            // The optional selection is read from LocalAppData\Arma 3\SELDAVO2\optional.modset,
            // one folder name per line.
            var optionalModsPath = Environment.GetEnvironmentVariable("LocalAppData");
            optionalModsPath += @"\Arma 3\SELDAVO2\optional.modset";
            string[] enabledOptionalMods;
            try
            {
                enabledOptionalMods = File.ReadAllLines(optionalModsPath);
            }
            catch (Exception exc)
            {
                _logger.Log(LogLevel.Informational, new Exception("Could not load optional mods. Defaulting to none.", exc));
                // A missing or unreadable file is logged and treated as no optional mods enabled.
                enabledOptionalMods = new string[0];
            }

            // Folder names match without regard to case, and the result keeps the server's mod
            // order, so a name listed twice in the file still yields one entry.
            var optionalSelected = serverMods.Where(t => enabledOptionalMods.Any(m => t.FolderName.ToLowerInvariant() == m.ToLowerInvariant()));

            return optionalSelected.ToList();
        }

        public List<ModViewModel> GetServerMods(string serverId, bool includeOptional = true)
        {
            if (string.IsNullOrWhiteSpace(serverId))
            {
                return GetDefaultMods();
            }

            IEnumerable<ModViewModel> requiredMods = GetAllServerMods(serverId).Where(t => t.Optional != true);
            // The optional file is read even when includeOptional is false; in that case the
            // result is simply not added.
            List<ModViewModel> optionalMods = GetSelectedOptionalModsForServer(serverId);
            
            // Required mods come first, followed by the enabled optional mods.
            List<ModViewModel> activeMods = new List<ModViewModel>(requiredMods);
            if (includeOptional)
            {
                activeMods.AddRange(optionalMods);
            }

            return activeMods;
        }

        public List<ModViewModel> GetDefaultMods()
        {
            var defaultModsPath = Environment.GetEnvironmentVariable("LocalAppData");
            defaultModsPath += @"\Arma 3\SELDAVO2\default.modset";



            string[] localMods;
            try
            {
                localMods = File.ReadAllLines(defaultModsPath);
            }
            catch (Exception exc)
            {
                _logger.Log(LogLevel.Warning, new Exception("Could not read default mods.", exc));
                localMods = new string[] { };
            }

            // Lines are matched against the index by exact, case-sensitive folder name; unknown
            // names are dropped and file order is kept.
            return localMods.Select(t => Index.Mods.FirstOrDefault(m => m.FolderName == t)).Where(t => t != null).ToList();
        }

        public void SaveDefaultMods()
        {
            var defaultModsPath = Environment.GetEnvironmentVariable("LocalAppData");
            defaultModsPath += @"\Arma 3\SELDAVO2\default.modset";
            // Only the first server in the index supplies the default mods.
            var firstServer = Index.Servers.FirstOrDefault();

            if (firstServer == null)
            {
                _logger.Log(LogLevel.Warning, "Couldn't save default mods because no server found.");
                return;
            }

            string[] modFolderNames = GetServerMods(firstServer.ServerId).Select(t => t.FolderName).ToArray();

            try
            {
                // The file is left untouched when it already holds the same names in the same
                // order.
                if (File.Exists(defaultModsPath) && File.ReadAllLines(defaultModsPath).SequenceEqual(modFolderNames))
                {
                    return;
                }
                File.WriteAllLines(defaultModsPath, modFolderNames);
            }
            catch (Exception exc)
            {
                // Read and write failures are logged as warnings and not rethrown.
                _logger.Log(LogLevel.Warning, new Exception("Could not save default mods.", exc));
            }
        }

        public async Task<RepositoryIndexViewModel> Update()
        {
            // If the fetch throws, Index keeps its previous value and the exception reaches the
            // caller before anything is saved.
            Index = await _clients.RepositoryClient.GetIndexAsync();
            // This runs after Index is replaced, so the saved defaults come from the new index.
            SaveDefaultMods();
            return Index;
        }
    }
}
