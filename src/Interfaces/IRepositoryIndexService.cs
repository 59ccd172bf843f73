/*
 * Contract for a service that holds a repository index, refreshes it asynchronously, and lists a
 * server's mods, with optional ones included on request.
 */
using SELDAVO.WebApi;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SELDAVO.Interfaces
{
	public interface IRepositoryIndexService
	{
		RepositoryIndexViewModel Index { get; }
		Task<RepositoryIndexViewModel> Update();
		List<ModViewModel> GetServerMods(string serverId = null, bool includeOptional = true);
	}
}
