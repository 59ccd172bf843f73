/*
 * Contract for launching the game for a server, with flags for optional mods, joining and offline
 * mode.
 */
namespace SELDAVO.Interfaces
{
	public interface IGameLauncher
	{
		void Launch(string serverId, bool includeOptional = true,
			bool joinServer = true, bool offline = false);
	}
}
