/*
 * Adds a machine id property to each telemetry item, taken from the computer-system product UUID
 * reported through WMI.
 */
using System;
using System.Threading;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.Extensibility;
using Sollavo.Core.Diagnostics;

namespace Sollavo.IntelliForms.Shell
{
    /// <summary>
    /// Telemetry initializer to add machine id to all telemetry records
    /// </summary>
    public class MachineIdContextInitializer : ITelemetryInitializer
    {
        /// <summary>
        /// ExecutionAndPublication runs the WMI lookup at most once per instance, on the first
        /// item, even when several threads log at once.
        /// </summary>
        private readonly Lazy<string> _machineId = new Lazy<string>(GetMachineGuid, LazyThreadSafetyMode.ExecutionAndPublication);

        public void Initialize(ITelemetry telemetry)
        {
            telemetry.Context.Properties.Add("MachineId", _machineId.Value);
        }

        private static string GetMachineGuid()
        {
            Guid machineGuid;
            try
            {
                machineGuid = WmiReporter.GetComputerSystemProductUuid();
            }
            catch
            {
                // A failed lookup falls back to Guid.Empty instead of letting the exception reach
                // the telemetry item.
                machineGuid = Guid.Empty;
            }

            try
            {
                // Format "D" gives 32 hex digits in hyphen-separated groups.
                return machineGuid.ToString("D");
            }
            catch
            {
                return "UNABLETORESOLVEMACHINEID";
            }
        }
    }
}
