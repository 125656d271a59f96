/*
 * Lets an object produce its own JSON text representation.
 */
namespace AutoUpdater.Helpers.JavaScript
{
    public interface IJson
    {
        string ToJson();
    }
}
