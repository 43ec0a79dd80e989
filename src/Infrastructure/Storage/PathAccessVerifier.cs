using System;
using System.ComponentModel.Composition;
using System.IO;
using Sollavo.IntelliForms.Infrastructure.Interfaces;

namespace Sollavo.IntelliForms.Infrastructure.Storage
{
    [Export(typeof(IPathAccessVerifier))]
    public class PathAccessVerifier : IPathAccessVerifier
    {
        /// <summary>
        /// The subfolder of a data location that holds the clients.
        /// </summary>
        public static string ClientsFolder { get; set; }

        /// <summary>
        /// The subfolder of a data location that holds the profiles.
        /// </summary>
        public static string ProfilesFolder { get; set; }

        public bool IsCdRom(string path)
        {
            // A path with no drive root (relative, or a network share) is not on a CD-ROM.
            var root = path.IsNullOrEmpty() ? null : Path.GetPathRoot(path);
            if (root.IsNullOrEmpty() || root.StartsWith(@"\\"))
                return false;

            return new DriveInfo(root).DriveType == DriveType.CDRom;
        }

        /// <summary>
        /// Throws unless the folder and its clients and profiles subfolders can be created and
        /// written.
        /// </summary>
        public void Verify(string path)
        {
            // A data location is a full path, never one relative to the working folder.
            if (!Path.IsPathRooted(path))
                throw new ArgumentException("A data location must be a full path.", nameof(path));

            foreach (var folder in new[] { path, Path.Combine(path, ClientsFolder), Path.Combine(path, ProfilesFolder) })
            {
                Directory.CreateDirectory(folder);
                var probe = Path.Combine(folder, Path.GetRandomFileName());
                File.WriteAllText(probe, string.Empty);
                File.Delete(probe);
            }
        }
    }
}
