/*
 * Brings the local mod folders in line with the repository's index over HTTP. Both public methods
 * first fetch the index and keep only the mods this machine handles: client mods, server mods or
 * both. FindChangedFiles then hashes every listed file on a worker thread to find those that are
 * missing or differ in size or MD5. FindChanges only totals these bytes for each mod. Update
 * downloads each changed file into the temp folder, patching .pbo files block by block when
 * enabled, and replaces the local copy. It then prunes unlisted files and copies each mod's
 * teamspeak and userconfig folders.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using SELDAVO.Interfaces;
using SELDAVO.Logging;
using SELDAVO.WebApi;

namespace SELDAVO.Syncer
{
    /// <summary>
    /// One row of FindChanges: the mod's id and the summed Size of its changed files, zero when the
    /// mod is already in step.
    /// </summary>
    public class ChangedModViewModel
    {
        public int? ModId { get; set; }
        public long BytesToDownload { get; set; }
    }

    /// <summary>
    /// Keeps the mod folders under repoFolder in step with the repository's index: a file that is
    /// missing or whose MD5 differs is downloaded into tempFolder and moved into place.
    /// </summary>
    public class SELDAVO2Syncer
    {
        /// <summary>
        /// The patch loop reads this many bytes for block i and compares them with BlockMD5s[i], so
        /// it has to equal the block size the index was hashed with.
        /// </summary>
        private const int BlockSize = 1024 * 1024;
        private readonly Clients _clients;
        private readonly IUserInterface _ui;
        private readonly ISELDAVO2Logger _logger;
        private readonly string _repoFolder;
        private readonly string _teamspeakFolder;
        private readonly string _armaFolder;
        private readonly string _tempFolder;
        private readonly bool _clientMods;
        private readonly bool _serverMods;
        private readonly bool _pboPatching;

        public SELDAVO2Syncer(Clients clients, IUserInterface ui, ISELDAVO2Logger logger, string repoFolder, string teamspeakFolder,
            string armaFolder, string tempFolder, bool clientMods, bool serverMods, bool pboPatching)
        {
            _clients = clients;
            _ui = ui;
            _logger = logger;
            _repoFolder = repoFolder;
            _teamspeakFolder = teamspeakFolder;
            _armaFolder = armaFolder;
            _tempFolder = tempFolder;
            _clientMods = clientMods;
            _serverMods = serverMods;
            _pboPatching = pboPatching;
        }

        /// <summary>
        /// The bytes still to download, one entry for each mod that this syncer handles.
        /// </summary>
        public async Task<List<ChangedModViewModel>> FindChanges()
        {
            var mods = await GetMods();
            var changed = await Task.Run(() => FindChangedFiles(mods));
            // Every selected mod gets an entry even when nothing changed; matching by reference
            // works because changed holds the same ModViewModel objects as mods.
            return mods.Select(m => new ChangedModViewModel
            {
                ModId = m.ModId,
                BytesToDownload = changed.Where(t => t.Item1 == m).Sum(t => t.Item2.Size)
            }).ToList();
        }

        /// <summary>
        /// Brings the named mods in step: downloads what is missing or differs, deletes what the
        /// repository no longer lists and copies each mod's teamspeak\ and userconfig\ files.
        /// </summary>
        public async Task Update(IEnumerable<string> folderNames)
        {
            var names = folderNames.ToList();
            // Folder names are compared case-sensitively, and names the index does not list are
            // ignored.
            var mods = (await GetMods()).Where(m => names.Contains(m.FolderName)).ToList();
            await Task.Run(() =>
            {
                var changed = FindChangedFiles(mods);
                // Max with 1 prevents a division by zero when nothing changed or every changed
                // file is empty.
                var total = Math.Max(1, changed.Sum(t => t.Item2.Size));
                var done = 0L;
                Directory.CreateDirectory(_tempFolder);
                foreach (var change in changed)
                {
                    var mod = change.Item1;
                    var file = change.Item2;
                    var local = LocalPath(mod, file.Path);
                    // Only the file name is kept, so the temp folder is flat; each temp file is
                    // moved away before the next change is handled.
                    var temp = Path.Combine(_tempFolder, Path.GetFileName(local));
                    var url = _clients.RepositoryClient.BaseAddress + mod.FolderName + "/" + file.Path;
                    // Percent of the whole update: the bytes of earlier files plus this file's
                    // received bytes, capped at its size. With 30 MB in total, 10 MB done and 5 MB
                    // received, the bar shows 50.
                    Action<long, int> progress = (bytes, speed) =>
                        _ui.SetProgress(mod.FolderName, file.Path, speed, (int) ((done + Math.Min(bytes, file.Size)) * 100 / total));

                    // Patching is tried only for an existing local .pbo when it is enabled. When
                    // Patch returns false, the file is downloaded whole into the same temp path,
                    // and File.Create truncates the failed attempt.
                    if (!(_pboPatching && file.Path.EndsWith(".pbo", StringComparison.OrdinalIgnoreCase) && File.Exists(local) && Patch(url, local, temp, file, progress)))
                    {
                        using (var target = File.Create(temp))
                        {
                            Download(url, target, 0, -1, progress);
                        }
                    }

                    // The delete comes first because File.Move fails when the target exists;
                    // File.Delete does nothing when the file is missing.
                    Directory.CreateDirectory(Path.GetDirectoryName(local));
                    File.Delete(local);
                    File.Move(temp, local);
                    // done grows by the listed size, not by the bytes received, so the next file's
                    // percent starts from the right base even after a patch.
                    done += file.Size;
                }

                foreach (var mod in mods)
                {
                    DeleteUnlisted(mod);
                    CopyFolder(LocalPath(mod, "teamspeak"), _teamspeakFolder);
                    CopyFolder(LocalPath(mod, "userconfig"), Path.Combine(_armaFolder, "userconfig"));
                }
            });
        }

        private async Task<List<ModViewModel>> GetMods()
        {
            var index = await _clients.RepositoryClient.GetIndexAsync();
            return index.Mods.Where(m => (_clientMods && m.RunOnClients == true) || (_serverMods && m.RunOnServer == true)).ToList();
        }

        private string LocalPath(ModViewModel mod, string path)
        {
            // Splits the index path at '/' and joins it with the platform separator, so a/b.pbo in
            // mod @x becomes repoFolder\@x\a\b.pbo on Windows.
            return Path.Combine(Path.Combine(_repoFolder, mod.FolderName), Path.Combine(path.Split('/')));
        }

        /// <summary>
        /// The files of mods that are missing locally or differ from the index; the hashing reports
        /// through IProgressHandler.SetProgress.
        /// </summary>
        private List<Tuple<ModViewModel, ModFileViewModel>> FindChangedFiles(List<ModViewModel> mods)
        {
            var files = mods.SelectMany(m => m.Files.Select(f => Tuple.Create(m, f))).ToList();
            var total = Math.Max(1, files.Sum(t => t.Item2.Size));
            var done = 0L;
            var changed = new List<Tuple<ModViewModel, ModFileViewModel>>();
            foreach (var t in files)
            {
                var local = LocalPath(t.Item1, t.Item2.Path);
                // The cheap tests come first: a missing file or a size mismatch skips the hashing,
                // so only files of the listed size are hashed.
                if (!File.Exists(local) || new FileInfo(local).Length != t.Item2.Size || MD5.GetMD5(local) != t.Item2.MD5)
                {
                    changed.Add(t);
                }
                done += t.Item2.Size;
                // Progress counts bytes examined, not files: with files of 1 MB and 3 MB it
                // reports 25 and then 100.
                _ui.SetProgress(t.Item2.Path, (int) (done * 100 / total));
            }
            return changed;
        }

        /// <summary>
        /// Builds the new .pbo in temp from the local file's blocks that still match, fetching the
        /// others with HTTP Range. False when the result does not match the file's MD5.
        /// </summary>
        private bool Patch(string url, string local, string temp, ModFileViewModel file, Action<long, int> progress)
        {
            var fetched = 0L;
            using (var md5 = System.Security.Cryptography.MD5.Create())
            using (var source = File.OpenRead(local))
            using (var target = File.Create(temp))
            {
                var buffer = new byte[BlockSize];
                // There is one pass per listed block; the last block is shorter when Size is not a
                // multiple of BlockSize, so a 2.5 MiB file has blocks of 1, 1 and 0.5 MiB.
                for (var i = 0; i < file.BlockMD5s.Count; i++)
                {
                    var start = (long) i * BlockSize;
                    var length = (int) Math.Min(BlockSize, file.Size - start);
                    source.Position = start;
                    // A block is reused only when the local file still holds all its bytes at that
                    // offset and they hash to the listed value; a short read, as from a smaller
                    // local file, forces a download.
                    if (source.Read(buffer, 0, length) == length &&
                        BitConverter.ToString(md5.ComputeHash(buffer, 0, length)).Replace("-", "").ToLowerInvariant() == file.BlockMD5s[i])
                    {
                        target.Write(buffer, 0, length);
                    }
                    else
                    {
                        // before holds the bytes fetched by earlier ranges, so this file's
                        // progress counts only downloaded bytes, not reused ones.
                        var before = fetched;
                        Download(url, target, start, start + length - 1, (bytes, speed) => progress(before + bytes, speed));
                        fetched += length;
                    }
                }
            }

            // The whole-file MD5 decides; if BlockMD5s covers fewer bytes than the file, the
            // result is short and fails here.
            if (MD5.GetMD5(temp) == file.MD5)
            {
                return true;
            }
            _logger.Log(LogLevel.Informational, "Patching " + file.Path + " did not give its MD5, downloading it whole.");
            return false;
        }

        /// <summary>
        /// Appends the file at url, or its bytes from to to when to is not -1, to target.
        /// </summary>
        private void Download(string url, Stream target, long from, long to, Action<long, int> progress)
        {
            var request = (HttpWebRequest) WebRequest.Create(url);
            if (to >= 0)
            {
                request.AddRange(from, to);
            }
            var watch = Stopwatch.StartNew();
            using (var response = request.GetResponse())
            using (var stream = response.GetResponseStream())
            {
                var buffer = new byte[81920];
                var received = 0L;
                int read;
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    target.Write(buffer, 0, read);
                    received += read;
                    // Speed is the average since the request began, in KiB per second: 2048 KiB
                    // after 4 s gives 512. The 0.001 s floor avoids dividing by zero on the first
                    // read.
                    progress(received, (int) (received / 1024 / Math.Max(watch.Elapsed.TotalSeconds, 0.001)));
                }
            }
        }

        private void DeleteUnlisted(ModViewModel mod)
        {
            var folder = Path.Combine(_repoFolder, mod.FolderName);
            if (!Directory.Exists(folder))
            {
                return;
            }
            foreach (var path in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            {
                // Turns the absolute path into the index's form, so folder\sub\a.pbo becomes
                // sub/a.pbo, and compares it ignoring case.
                var relative = path.Substring(folder.Length + 1).Replace('\\', '/');
                if (!mod.Files.Any(f => string.Equals(f.Path, relative, StringComparison.OrdinalIgnoreCase)))
                {
                    _logger.Log(LogLevel.Informational, "Deleting " + path + ", which the repository no longer lists.");
                    File.Delete(path);
                }
            }
        }

        private static void CopyFolder(string source, string target)
        {
            if (!Directory.Exists(source))
            {
                return;
            }
            foreach (var path in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                // Keeps the part of the path below source, so files keep their subfolders, and
                // overwrites existing copies.
                var destination = Path.Combine(target, path.Substring(source.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(destination));
                File.Copy(path, destination, true);
            }
        }
    }
}
