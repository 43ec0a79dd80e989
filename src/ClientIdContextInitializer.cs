using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.Extensibility;

namespace Sollavo.IntelliForms.Shell
{
    /// <summary>
    /// Telemetry initializer to add client id to all telemetry records
    /// </summary>
    public class ClientIdContextInitializer : ITelemetryInitializer
    {
        private readonly string _clientId;

        public ClientIdContextInitializer(string clientId)
        {
            _clientId = clientId;
        }

        public void Initialize(ITelemetry telemetry)
        {
            // The indexer overwrites any earlier ClientId. When several of these initializers run,
            // the last one's value stays.
            telemetry.Context.Properties["ClientId"] = _clientId;
        }
    }
}
