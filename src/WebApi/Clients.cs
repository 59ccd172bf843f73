/*
 * Holds the single repository client and fetches the repository's index as JSON. GetIndexAsync
 * downloads index.json from BaseAddress with a new WebClient on each call and maps it onto
 * RepositoryIndexViewModel with Json.NET, so properties absent from the JSON keep their initial
 * values.
 */
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace SELDAVO.WebApi
{
    public class Clients
    {
        public RepositoryClient RepositoryClient { get; } = new RepositoryClient();
    }

    public class RepositoryClient
    {
        /// <summary>
        /// index.json lies here, and each mod's files under FolderName/path.
        /// </summary>
        public string BaseAddress { get; } = "http://updates.example/repository/";

        public async Task<RepositoryIndexViewModel> GetIndexAsync()
        {
            using (var client = new WebClient())
            {
                var json = await client.DownloadStringTaskAsync(BaseAddress + "index.json");
                return JsonConvert.DeserializeObject<RepositoryIndexViewModel>(json);
            }
        }
    }
}
