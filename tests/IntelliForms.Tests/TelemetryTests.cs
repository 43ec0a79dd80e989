/*
 * Tests the startup telemetry for the user name and client id against the process-wide active
 * configuration. The static Telemetry class points that configuration at a capturing channel with
 * context initializers. Because the channel is shared and never cleared, each test counts events
 * before and after it acts and checks the last event of a name rather than the full contents.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using Sollavo.Core.Diagnostics.Metrics;
using Sollavo.IntelliForms.Infrastructure;
using Sollavo.IntelliForms.IntelliConnect;
using Sollavo.IntelliForms.IntelliConnect.Settings;
using Sollavo.IntelliForms.Shell;
using Xunit;

namespace Sollavo.IntelliForms.Tests
{
    /// <summary>
    /// The active telemetry configuration as App.ConfigureTelemetry leaves it, sending into a
    /// capturing channel. Set up once: the initializers must not be added twice.
    /// </summary>
    public static class Telemetry
    {
        /// <summary>
        /// Shared by all tests, so captured items build up over the whole test run.
        /// </summary>
        public static readonly CapturingChannel Channel = new CapturingChannel();

        static Telemetry()
        {
            TelemetryConfiguration.Active.InstrumentationKey = @"00000000-0000-0000-0000-000000000000";
            TelemetryConfiguration.Active.TelemetryChannel = Channel;
            // Each initializer adds its context fields to every item; the tests check the session
            // id, app name, machine name and machine id.
            TelemetryConfiguration.Active.TelemetryInitializers.Add(new SessionContextInitializer());
            TelemetryConfiguration.Active.TelemetryInitializers.Add(new MachineIdContextInitializer());
            TelemetryConfiguration.Active.TelemetryInitializers.Add(new AppNameContextInitializer(ApplicationConstants.ProductIdWithYear));
            TelemetryConfiguration.Active.TelemetryInitializers.Add(new DeviceContextInitializer());
        }

        public static EventTelemetry Last(string name)
        {
            // Returns null when no event of that name has been captured yet.
            return Channel.Events(name).LastOrDefault();
        }
    }

    public class TelemetryTests
    {
        [Fact]
        public async Task StartupLogsUserAndClientIdWithTheContextAndAgainOnChange()
        {
            using (var folder = new TempFolder())
            {
                var preferences = folder.Preferences();
                preferences.SetValue(IntelliConnectMetadataKeys.IntelliConnectLoginSettingsKey, new IntelliconnectLoginSettings { UserName = "ann" });
                preferences.SetValue(IntelliConnectMetadataKeys.ClientId, "client-1");
                var listener = new LogUserIntelliconnectCredentials(preferences);
                // The count is taken before startup because earlier tests have already left items
                // in the channel.
                var before = Telemetry.Channel.Items.Count;

                await listener.OnApplicationStartup();

                var user = Telemetry.Last("Tax Research User Name");
                var installation = Telemetry.Last("Installation Info");
                // Startup sends exactly two items: the user-name event and the installation event.
                Assert.Equal(before + 2, Telemetry.Channel.Items.Count);
                Assert.Equal("ann", user.Properties["Value"]);
                Assert.Equal("client-1", installation.Properties["ClientId"]);
                foreach (var item in new[] { user, installation })
                {
                    Assert.False(string.IsNullOrEmpty(item.Context.Session.Id));
                    Assert.Equal(ApplicationConstants.ProductIdWithYear, item.Properties["AppName"]);
                    Assert.Equal(Environment.MachineName, item.Properties["MachineName"]);
                    Assert.True(item.Properties.ContainsKey("MachineId"));
                }

                // An event tracked after startup also carries the client id, so the id stays on
                // the shared context.
                EventMetricService.Default.Track("Later", null);
                Assert.Equal("client-1", Telemetry.Last("Later").Properties["ClientId"]);

                var logged = Telemetry.Channel.Events("Installation Info").Count();

                // Changing the client id logs one more installation event, and later events carry
                // the new id.
                preferences.SetValue(IntelliConnectMetadataKeys.ClientId, "client-2");

                Assert.Equal(logged + 1, Telemetry.Channel.Events("Installation Info").Count());
                EventMetricService.Default.Track("Later", null);
                Assert.Equal("client-2", Telemetry.Last("Later").Properties["ClientId"]);
            }
        }

        [Fact]
        public async Task AnEmptyUserNameSendsNoUserEvent()
        {
            using (var folder = new TempFolder())
            {
                // An empty repository has no login settings, so there is no user name to log.
                var before = Telemetry.Channel.Events("Tax Research User Name").Count();

                await new LogUserIntelliconnectCredentials(folder.Preferences()).OnApplicationStartup();

                // The count is unchanged, so no user-name event was sent.
                Assert.Equal(before, Telemetry.Channel.Events("Tax Research User Name").Count());
            }
        }
    }
}
