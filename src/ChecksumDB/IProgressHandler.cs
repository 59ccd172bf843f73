/*
 * Receives hashing progress as the file being checked and the percent done so far.
 */
namespace ChecksumDB
{
    public interface IProgressHandler
    {
        void SetProgress(string file, int percentDone);
    }
}
