/*
 * The shape of the repository index as it is deserialized from JSON: mods with their files and
 * hashes, mod sets that list mod ids, servers that name a mod set, and the community posts.
 * Collections start empty, so an absent property gives an empty list rather than null. The
 * nullable ids and flags tell a missing value apart from zero or false.
 */
using System.Collections.Generic;

namespace SELDAVO.WebApi
{
    public class RepositoryIndexViewModel
    {
        public List<ModViewModel> Mods { get; set; } = new List<ModViewModel>();
        public List<ModSetViewModel> ModSets { get; set; } = new List<ModSetViewModel>();
        public List<ServerViewModel> Servers { get; set; } = new List<ServerViewModel>();
    }

    public class ModViewModel
    {
        /// <summary>
        /// Nullable, so an index entry without an id becomes null, and FindChanges passes it
        /// through unchanged.
        /// </summary>
        public int? ModId { get; set; }
        public string FolderName { get; set; }
        public bool? RunOnClients { get; set; }
        public bool? RunOnServer { get; set; }
        public bool? Optional { get; set; }
        public List<ModFileViewModel> Files { get; set; } = new List<ModFileViewModel>();
    }

    /// <summary>
    /// One file of a mod: Path uses '/', MD5 is lowercase hex, and a .pbo also has the MD5 of each
    /// 1 MiB block.
    /// </summary>
    public class ModFileViewModel
    {
        public string Path { get; set; }
        public long Size { get; set; }
        public string MD5 { get; set; }
        /// <summary>
        /// When this list is shorter than the file, a patch builds a short file that fails the
        /// final MD5 check and falls back to a whole download.
        /// </summary>
        public List<string> BlockMD5s { get; set; } = new List<string>();
    }

    public class ModSetViewModel
    {
        public int? ModSetId { get; set; }
        public List<int> Mods { get; set; } = new List<int>();
    }

    public class ServerViewModel
    {
        public string ServerId { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public int Port { get; set; }
        public string Password { get; set; }
        public string CustomClientCommandLine { get; set; }
        public int? ModSetId { get; set; }
    }

    /// <summary>
    /// The community posts that LoadIntel reads.
    /// </summary>
    public class Intel
    {
        public List<Post> Events { get; set; } = new List<Post>();
        public List<Post> Updates { get; set; } = new List<Post>();
        public List<Post> SitReps { get; set; } = new List<Post>();
    }

    public class Post
    {
        public string Name { get; set; }
        public string Date { get; set; }
        public string Slug { get; set; }
    }
}
