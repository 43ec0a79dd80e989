/*
 * Checks how an admin configuration file in a temporary Shared folder overrides preferences a user
 * already stored. Each test writes the file, stores old user settings, runs the admin
 * configuration step once and reads the preferences back. The cases are a full apply, rejected
 * values, a file older than the recorded time, and a file that cannot be parsed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Sollavo.IntelliForms.Infrastructure;
using Sollavo.IntelliForms.Infrastructure.Settings;
using Sollavo.IntelliForms.Infrastructure.Storage;
using Sollavo.IntelliForms.InternetProxy;
using Sollavo.IntelliForms.Preferences;
using Sollavo.IntelliForms.Profiles.UI;
using Sollavo.IntelliForms.Shell.AdminConfiguration;
using Sollavo.IntelliForms.Update;
using Xunit;

namespace Sollavo.IntelliForms.Tests
{
    public class AdminConfigurationTests
    {
        /// <summary>
        /// Creates Shared first, since File.WriteAllText does not create missing folders, and
        /// returns the write time that the tests expect under LastAdminConfigureKey.
        /// </summary>
        private static DateTime WriteAdminFile(TempFolder folder, string content)
        {
            Directory.CreateDirectory(folder.Combine("Shared"));
            var path = folder.Combine("Shared", "IntelliFormsAdmin.xml");
            File.WriteAllText(path, content);
            return File.GetLastWriteTime(path);
        }

        private static void Configure(TempFolder folder, PreferencesRepository preferences)
        {
            var provider = new AdminConfigurationProvider(folder.PathProvider(folder.Combine("Data"), folder.Combine("Downloads")));
            new AdminConfigurationExtension(preferences, provider, new FileSystemDirectory()).Configure();
        }

        /// <summary>
        /// Stores a saved forms path of C:\Old and a proxy of old-proxy on port 8080, so each test
        /// can tell which values the admin file replaced and which it left.
        /// </summary>
        private static PreferencesRepository StoredUserSettings(TempFolder folder)
        {
            var preferences = folder.Preferences();
            preferences.SetValue(InfrastructureMetadataKeys.SavedFormsPathKey, new FormsSavedFormsPathSettings(new[] { @"C:\Old" }, @"C:\Old"));
            preferences.SetValue(MetadataKeys.AuthenticationPrefs, new AuthenticationSettings { ProxyNameOrIp = "old-proxy", Port = "8080" });
            return preferences;
        }

        [Fact]
        public void ANewFileAppliesEveryElement()
        {
            using (var folder = new TempFolder())
            {
                // DataPath refers to %IF_ADMIN_ROOT%, so the variable is set to this test's
                // folder; for a folder X the expected forms path is X/Forms.
                Environment.SetEnvironmentVariable("IF_ADMIN_ROOT", folder.Path);
                // The folder has to exist, since the next test shows that a path to a missing
                // folder is not stored.
                Directory.CreateDirectory(folder.Combine("Profiles"));
                // ProxyPort holds only a space, and the asserts expect the name to change while
                // the old port 8080 stays.
                var written = WriteAdminFile(folder, "<AdminConfiguration>" +
                    "<DataPath>%IF_ADMIN_ROOT%/Forms</DataPath>" +
                    "<UserProfilesPath>" + folder.Combine("Profiles") + "</UserProfilesPath>" +
                    "<ProxyName>new-proxy</ProxyName><ProxyPort> </ProxyPort>" +
                    "<DisableProgramUpdates>True</DisableProgramUpdates></AdminConfiguration>");
                var preferences = StoredUserSettings(folder);

                Configure(folder, preferences);

                var formsPath = folder.Path + "/Forms";
                // One DataPath replaces the whole saved list, dropping C:\Old, and also becomes
                // the default and the selected forms path.
                Assert.Equal(new[] { formsPath }, preferences.GetValue(InfrastructureMetadataKeys.SavedFormsPathKey).Paths);
                Assert.Equal(formsPath, preferences.GetValue(InfrastructureMetadataKeys.SavedFormsPathKey).DefaultPath);
                Assert.Equal(formsPath, preferences.GetValue(InfrastructureMetadataKeys.SelectedFormsPathKey));
                Assert.Equal(folder.Combine("Profiles"), new UserProfilesConfiguration(preferences).Path);
                Assert.Equal("new-proxy", preferences.GetValue(MetadataKeys.AuthenticationPrefs).ProxyNameOrIp);
                Assert.Equal("8080", preferences.GetValue(MetadataKeys.AuthenticationPrefs).Port);
                Assert.True(preferences.GetValue(UpdateMetadataKeys.DisableProgramUpdates));
                // The run records the file's own write time; the third test shows that a later
                // recorded time keeps a file from being applied.
                Assert.Equal(written, preferences.GetValue(InfrastructureMetadataKeys.LastAdminConfigureKey));
            }
        }

        [Fact]
        public void AMissingProfilesFolderAndAnUnreadableSwitchChangeNothing()
        {
            using (var folder = new TempFolder())
            {
                // Neither value is usable, because the profiles folder does not exist and "yes" is
                // not taken as a switch value.
                WriteAdminFile(folder, "<AdminConfiguration>" +
                    "<UserProfilesPath>" + folder.Combine("Missing") + "</UserProfilesPath>" +
                    "<DisableProgramUpdates>yes</DisableProgramUpdates></AdminConfiguration>");
                var preferences = StoredUserSettings(folder);

                Configure(folder, preferences);

                // HasValue checks that neither key was written at all, not just set to a default.
                Assert.False(preferences.HasValue(InfrastructureMetadataKeys.UserProfilesPathKey));
                Assert.False(preferences.HasValue(UpdateMetadataKeys.DisableProgramUpdates));
                // With no stored path, UserProfilesConfiguration falls back to its per-user
                // folder.
                Assert.NotEqual(folder.Combine("Missing"), new UserProfilesConfiguration(preferences).Path);
            }
        }

        [Fact]
        public void AFileOlderThanTheRecordedTimeIsSkipped()
        {
            using (var folder = new TempFolder())
            {
                var written = WriteAdminFile(folder, "<AdminConfiguration><ProxyName>new-proxy</ProxyName></AdminConfiguration>");
                var preferences = StoredUserSettings(folder);
                // A recorded time one minute after the file's write time makes the file count as
                // older than the last run.
                preferences.SetValue(InfrastructureMetadataKeys.LastAdminConfigureKey, written.AddMinutes(1));

                Configure(folder, preferences);

                // The proxy keeps old-proxy, and the recorded time is not replaced by the file's.
                Assert.Equal("old-proxy", preferences.GetValue(MetadataKeys.AuthenticationPrefs).ProxyNameOrIp);
                Assert.Equal(written.AddMinutes(1), preferences.GetValue(InfrastructureMetadataKeys.LastAdminConfigureKey));
            }
        }

        [Fact]
        public void ABrokenFileIsLoggedAndItsTimeRecorded()
        {
            using (var folder = new TempFolder())
            {
                // The XML stops after an opening ProxyName tag, so it cannot be parsed.
                var written = WriteAdminFile(folder, "<AdminConfiguration><ProxyName>");
                var preferences = StoredUserSettings(folder);
                var log = new StringBuilder();
                // The error is expected in Trace output; the listener is removed in finally
                // because Trace.Listeners is shared by the whole process.
                var listener = new TextWriterTraceListener(new StringWriter(log));
                Trace.Listeners.Add(listener);
                try
                {
                    Configure(folder, preferences);
                }
                finally
                {
                    Trace.Listeners.Remove(listener);
                }

                Assert.Contains("Error loading admin configurations", log.ToString());
                // Even for a broken file the write time is recorded, while the old proxy stays.
                Assert.Equal(written, preferences.GetValue(InfrastructureMetadataKeys.LastAdminConfigureKey));
                Assert.Equal("old-proxy", preferences.GetValue(MetadataKeys.AuthenticationPrefs).ProxyNameOrIp);
            }
        }
    }
}
