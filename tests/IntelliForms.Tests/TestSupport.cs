/*
 * Shared helpers for the tests. TempFolder gives each test its own folder and builds preference
 * repositories and path providers inside it. CapturingChannel keeps telemetry items in memory,
 * where tests can count and filter them by event name.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.DataContracts;
using Sollavo.Core.IO;
using Sollavo.IntelliForms.Infrastructure.Storage;
using Sollavo.IntelliForms.Preferences;
using Xunit;

// Telemetry, environment variables and PathAccessVerifier's folder names are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sollavo.IntelliForms.Tests
{
    /// <summary>
    /// A temporary folder, removed with what it holds.
    /// </summary>
    public sealed class TempFolder : IDisposable
    {
        public TempFolder()
        {
            // A GUID without dashes keeps each folder unique across tests and runs.
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "if-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
            // Set for each new folder because these values are static and shared by every test.
            PathAccessVerifier.ClientsFolder = "Clients";
            PathAccessVerifier.ProfilesFolder = "Profiles";
        }

        public string Path { get; }

        public string Combine(params string[] parts)
        {
            // Puts the root first, so each combined path stays inside the temp folder.
            return System.IO.Path.Combine(new[] { Path }.Concat(parts).ToArray());
        }

        /// <summary>
        /// A file where a folder is expected, so nothing can be created under it.
        /// </summary>
        public string Blocked(string name)
        {
            var path = Combine(name);
            // Writing the empty file replaces any file of that name left by an earlier call.
            File.WriteAllText(path, string.Empty);
            return path;
        }

        public PreferencesRepository Preferences(params IPreferenceUpdater[] updaters)
        {
            // Each call makes a new repository over the same file, so a later repository sees what
            // an earlier one wrote.
            return new PreferencesRepository(new FileBasedPreferencesStorage(Combine("UserPreferences.json")), updaters);
        }

        public PathProvider PathProvider(string data, string downloads)
        {
            // Data and downloads come from the caller, while the shared firm entry points at a
            // Shared folder inside the temp folder, whether or not that folder exists.
            return new PathProvider(new Dictionary<PathClassifications, string>
            {
                { PathClassifications.Data, data },
                { PathClassifications.Downloads, downloads },
                { PathClassifications.Shared | PathClassifications.Firm, Combine("Shared") }
            });
        }

        public void Dispose()
        {
            // The recursive delete removes everything the test wrote under the folder.
            Directory.Delete(Path, true);
        }
    }

    /// <summary>
    /// Keeps every telemetry item instead of sending it.
    /// </summary>
    public sealed class CapturingChannel : ITelemetryChannel
    {
        /// <summary>
        /// A concurrent queue keeps items that are sent from other threads, in the order they
        /// arrive.
        /// </summary>
        public ConcurrentQueue<ITelemetry> Items { get; } = new ConcurrentQueue<ITelemetry>();

        public bool? DeveloperMode { get; set; }

        public string EndpointAddress { get; set; }

        public IEnumerable<EventTelemetry> Events(string name)
        {
            // Matches the exact event name and skips any telemetry item that is not an event.
            return Items.OfType<EventTelemetry>().Where(e => e.Name == name);
        }

        public void Send(ITelemetry item)
        {
            Items.Enqueue(item);
        }

        /// <summary>
        /// Nothing is buffered, so there is nothing to flush.
        /// </summary>
        public void Flush()
        {
        }

        public void Dispose()
        {
        }
    }
}
