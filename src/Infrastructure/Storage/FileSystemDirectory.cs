/*
 * Answers IDirectory through Directory.Exists, which also returns false for a file, a null path or
 * an unreadable location.
 */
using System.ComponentModel.Composition;
using System.IO;
using Sollavo.IntelliForms.Infrastructure.Interfaces;

namespace Sollavo.IntelliForms.Infrastructure.Storage
{
    [Export(typeof(IDirectory))]
    public class FileSystemDirectory : IDirectory
    {
        public bool Exists(string path)
        {
            return Directory.Exists(path);
        }
    }
}
