/*
 * Contract for a self-update step that reports its outcome as a boolean.
 */
namespace SELDAVO.Interfaces
{
	public interface ISelfUpdater
	{
		bool UpdateSELDAVO();
	}
}
