using System;
using System.Collections.Generic;
using System.IO;
using Sollavo.Core.IO;

namespace Sollavo.IntelliForms.Infrastructure.Storage
{
    public static class IntelliformsPathProvider
    {
        /// <summary>
        /// Data is the user's roaming folder that holds UserPreferences.json, Downloads lies under
        /// it, and Shared|Firm is the machine's folder that holds IntelliFormsAdmin.xml. The
        /// folders are created.
        /// </summary>
        public static PathProvider InitPathProvider()
        {
            var data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Solritia Dalnovik\IntelliForms");
            var shared = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Solritia Dalnovik\IntelliForms");
            var roots = new Dictionary<PathClassifications, string>
            {
                { PathClassifications.Data, data },
                { PathClassifications.Downloads, Path.Combine(data, "Downloads") },
                { PathClassifications.Shared | PathClassifications.Firm, shared }
            };
            Directory.CreateDirectory(roots[PathClassifications.Downloads]);
            // Every user of the machine reads the shared folder and an administrator's file in it.
            StorageUtils.CreateReadWriteDirectory(shared);

            return new PathProvider(roots);
        }
    }
}
