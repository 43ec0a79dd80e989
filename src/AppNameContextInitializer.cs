/*
 * Stamps every telemetry item with a fixed application name and the entry assembly's version, both
 * captured once when the initializer is constructed.
 */
using System.Reflection;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.Extensibility;

namespace Sollavo.IntelliForms.Shell
{
    /// <summary>
    /// Telemetry initializer to add application name and version to all telemetry records
    /// </summary>
    public class AppNameContextInitializer : ITelemetryInitializer
    {
        private readonly string _appName;
        private readonly string _componentVersion;

        public AppNameContextInitializer(string appName)
        {
            _appName = appName;
            // The version string is read once here, so every telemetry item reuses the same value.
            _componentVersion = Assembly.GetEntryAssembly().GetName().Version.ToString();
        }

        public void Initialize(ITelemetry telemetry)
        {
            telemetry.Context.Component.Version = _componentVersion;
            // Properties.Add, unlike the indexer, throws if the item already carries an "AppName"
            // property.
            telemetry.Context.Properties.Add("AppName", _appName);
        }
    }
}
