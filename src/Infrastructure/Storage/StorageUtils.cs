using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Sollavo.IntelliForms.Infrastructure.Storage
{
    public static class StorageUtils
    {
        /// <summary>
        /// Creates the folder and, on Windows, lets every user of the machine read and write it
        /// and what it holds.
        /// </summary>
        public static void CreateReadWriteDirectory(string path)
        {
            var directory = Directory.CreateDirectory(path);
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                var security = directory.GetAccessControl();
                security.AddAccessRule(new FileSystemAccessRule(
                    new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null),
                    FileSystemRights.Modify,
                    InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                    PropagationFlags.None,
                    AccessControlType.Allow));
                directory.SetAccessControl(security);
            }
        }
    }
}
