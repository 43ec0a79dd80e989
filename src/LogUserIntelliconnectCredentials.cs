/*
 * Records usage metrics for the tax-research login name and the client id, and registers a
 * client-id telemetry initializer. This happens once at startup and again whenever either
 * preference changes. The constructor subscribes to the repository's change stream filtered by
 * key. OnApplicationStartup calls both handlers directly for the values already stored.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Reactive.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.ApplicationInsights.Extensibility;
using Sollavo.Core.Diagnostics;
using Sollavo.Core.Diagnostics.Metrics.EventMetrics;
using Sollavo.IntelliForms.Infrastructure;
using Sollavo.IntelliForms.Infrastructure.Interfaces;
using Sollavo.IntelliForms.Infrastructure.Interfaces.Processors;
using Sollavo.IntelliForms.IntelliConnect;
using Sollavo.IntelliForms.IntelliConnect.Settings;
using Sollavo.Metadata;

namespace Sollavo.IntelliForms.Shell
{
    [Export(typeof(IApplicationStartupListener))]
    [ExportMetadata("order", -100)]
    public class LogUserIntelliconnectCredentials : IApplicationStartupListener
    {
        private readonly IPreferenceRepository _preferences;

        [ImportingConstructor]
        public LogUserIntelliconnectCredentials(IPreferenceRepository preferences)
        {
            _preferences = preferences;
            // Each subscription reacts only to its own preference key and rereads the value from
            // the repository rather than using the notification.
            _preferences.OnChanged.Where(k => Equals(k, IntelliConnectMetadataKeys.IntelliConnectLoginSettingsKey))
                .Subscribe(_ => UserNameUpdated()); 
            _preferences.OnChanged.Where(k => Equals(k, IntelliConnectMetadataKeys.ClientId))
                .Subscribe(_ => ClientIdUpdated());

        }

        private void UserNameUpdated()
        {
            var loginSettings = _preferences.GetValue<IntelliconnectLoginSettings>(IntelliConnectMetadataKeys.IntelliConnectLoginSettingsKey);
            // Only an exactly empty name is skipped here.
            if (loginSettings.UserName == string.Empty) return;

            // The metric object is constructed and disposed immediately, with an empty body.
            using (new PreferencesUsageMetric("Tax Research User Name", loginSettings.UserName)){ }
        }

        private void ClientIdUpdated()
        {
            string clientId = _preferences.GetValue<string>(IntelliConnectMetadataKeys.ClientId);
            if (string.IsNullOrEmpty(clientId)) return;
            // The product version comes from the entry assembly file's version resource, and the
            // process id is sent as text.
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location);
            var processId = Process.GetCurrentProcess().Id.ToString();
            using (new InstallationInfoUsageMetric(
                clientId,
                processId,
                "IntelliForms",
                "MELRILIX",
                ApplicationConstants.ProductYear.ToString(),
                1,
                fvi.ProductVersion
                ))
            { }

            // Each call with a non-empty id adds another initializer, so startup plus a later
            // change leaves two. Initializers run in the order added, and
            // ClientIdContextInitializer writes through the indexer, so the one added last sets
            // the value.
            TelemetryConfiguration.Active.TelemetryInitializers.Add(new ClientIdContextInitializer(clientId));

        }
        public Task OnApplicationStartup()
        {
            UserNameUpdated();
            ClientIdUpdated();
            return Task.FromResult(0);
        }
    }
}
