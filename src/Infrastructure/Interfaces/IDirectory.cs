/*
 * Checks whether a folder exists at a path.
 */
namespace Sollavo.IntelliForms.Infrastructure.Interfaces
{
    public interface IDirectory
    {
        bool Exists(string path);
    }
}
