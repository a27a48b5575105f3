/*
 * Builds a name from a prefix and a full path.
 */
namespace TeldeNix.Utilities
{
    public interface INameProvider
    {
        string CreateName(string prefix, string fullpath);
    }
}
