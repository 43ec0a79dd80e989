// Replaces the WMI reporter of the maker's shared library (Sollavo.Core.Diagnostics), which no
// registry serves. Off Windows the query fails, and its caller catches that.
using System;
using System.Linq;
using System.Management;

namespace Sollavo.Core.Diagnostics
{
    public static class WmiReporter
    {
        public static Guid GetComputerSystemProductUuid()
        {
            using (var searcher = new ManagementObjectSearcher("SELECT UUID FROM Win32_ComputerSystemProduct"))
            using (var products = searcher.Get())
            {
                return Guid.Parse((string)products.Cast<ManagementObject>().First()["UUID"]);
            }
        }
    }
}
