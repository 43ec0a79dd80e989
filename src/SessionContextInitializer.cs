using System;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.Extensibility;

namespace Sollavo.IntelliForms.Shell
{
    /// <summary>
    /// Telemetry initializer to add session id to all telemetry records
    /// </summary>
    public class SessionContextInitializer : ITelemetryInitializer
    {
        private readonly string _sessionId;

        public SessionContextInitializer()
        {
            // One id per instance, so every record passing through this initializer shares a
            // session. A new instance starts a new session.
            _sessionId = Guid.NewGuid().ToString("D");
        }

        public void Initialize(ITelemetry telemetry)
        {
            telemetry.Context.Session.Id = _sessionId;
        }
    }
}
