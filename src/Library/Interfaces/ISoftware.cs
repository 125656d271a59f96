/*
 * Software entry with name and client version, JSON-serializable, comparable via IsEqual.
 */
using AutoUpdater.Helpers.JavaScript;

namespace AutoUpdater.Library.Interfaces
{
    public interface ISoftware : IJson
    {
        string name { get; set; }
        string client_version { get; set; }

        bool IsEqual(ISoftware other);
    }
}
