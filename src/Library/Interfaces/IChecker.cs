/*
 * Checks a URL, reporting success and a possibly replaced URL.
 */
namespace AutoUpdater.Library.Interfaces
{
    public interface IChecker
    {
        bool CheckUrl(string url, out string newUrl);
    }
}
