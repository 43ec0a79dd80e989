// Replaces the usage-metric sink of the maker's shared library (Sollavo.Core.Diagnostics.Metrics),
// which no registry serves: each metric becomes an Application Insights event.
using System.Collections.Generic;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Extensibility;

namespace Sollavo.Core.Diagnostics.Metrics
{
    public class EventMetricService
    {
        public static EventMetricService Default { get; } = new EventMetricService();

        // The active configuration holds the shell's telemetry initializers, so every event
        // carries them.
        private readonly TelemetryClient _client = new TelemetryClient(TelemetryConfiguration.Active);

        public void Track(string name, IDictionary<string, string> properties)
        {
            _client.TrackEvent(name, properties);
        }
    }
}
