using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.Extensibility;
using Unity;
using System.Security.Cryptography;
using System.Windows;
using Sollavo.Core;
using Sollavo.Core.Diagnostics;

namespace Sollavo.IntelliForms.Shell
{
    /// <summary>
    /// Telemetry initializer to attach device and user info to telemetry records, 
    /// which supports Application insights Visitor Analytics
    /// </summary>
    public class DeviceContextInitializer : ITelemetryInitializer
    {
        /// <summary>
        /// Assigns new user information and device information to the telemetry context.
        /// </summary>
        /// <param name="telemetry">The telemetry to context initialize</param>
        public void Initialize(ITelemetry telemetry)
        {
            // Telemetry without a context or device context is left untouched.
            var telemetryContext = telemetry?.Context;
            var deviceContext = telemetryContext?.Device;

            if (telemetryContext == null || deviceContext == null)
                return;

            deviceContext.Language = CultureInfo.CurrentUICulture.IetfLanguageTag;
            deviceContext.OperatingSystem = Environment.OSVersion.ToString();

            // Properties.Add throws on a key that is already present, so this must run once per
            // telemetry item.
            telemetryContext.Properties.Add("64BitOS", Environment.Is64BitOperatingSystem.ToString());
            telemetryContext.Properties.Add("64BitProcess", Environment.Is64BitProcess.ToString());
            telemetryContext.Properties.Add("MachineName", Environment.MachineName);
            telemetryContext.Properties.Add("ProcessorCount", Environment.ProcessorCount.ToString());
            telemetryContext.Properties.Add("ClrVersion", Environment.Version.ToString());
            telemetryContext.Properties.Add("WorkingSet", Environment.WorkingSet.ToString());
            // Writes lowercase "true"/"false". The bool.ToString() values above give
            // "True"/"False".
            telemetryContext.Properties.Add("IsInternalDomain", IsInternalDomain(Environment.UserDomainName) ? "true" : "false");
            // The account id is the Windows domain and the user id is the Windows user name.
            telemetryContext.User.AccountId = Environment.UserDomainName;
            telemetryContext.User.Id = Environment.UserName;
        }

        /// <summary>
        /// Returns true if the user's domain is one of the internal domains.
        /// </summary>
        public static bool IsInternalDomain(string userDomainName)
        {
            var internalDomains = new List<string>() { "QA", "UTSAD", "ICTCCHLAB", "WK", "NA" };
            return internalDomains.Any(domain => domain.EqualsIgnoreCase(userDomainName));
        }
    }
}
