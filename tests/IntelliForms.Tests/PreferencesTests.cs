/*
 * Checks the file-backed preference repository. Values of several kinds survive a round trip
 * through the file into a fresh repository, and defaults are told apart from stored values.
 * OnChanged fires only after the file is written, and MovePreferencesToRoaming moves a local file
 * to the roaming location only when none is there yet. Each repository comes from
 * TempFolder.Preferences, so two calls on one folder share the same file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Sollavo.IntelliForms.Infrastructure;
using Sollavo.IntelliForms.Infrastructure.Settings;
using Sollavo.IntelliForms.IntelliConnect;
using Sollavo.IntelliForms.IntelliConnect.Settings;
using Sollavo.IntelliForms.InternetProxy;
using Sollavo.IntelliForms.Shell;
using Sollavo.IntelliForms.Update;
using Sollavo.Metadata;
using Xunit;

namespace Sollavo.IntelliForms.Tests
{
    public class PreferencesTests
    {
        [Fact]
        public void StoredValuesComeBackThroughTheFileInANewRepository()
        {
            using (var folder = new TempFolder())
            {
                // AddTicks gives a sub-second part, so the round trip must keep the full tick
                // count, not just whole seconds.
                var written = new DateTime(2026, 3, 4, 5, 6, 7, DateTimeKind.Local).AddTicks(1234567);
                var preferences = folder.Preferences();
                preferences.SetValue(InfrastructureMetadataKeys.SelectedFormsPathKey, @"D:\Forms");
                preferences.SetValue(UpdateMetadataKeys.DisableProgramUpdates, true);
                preferences.SetValue(InfrastructureMetadataKeys.LastAdminConfigureKey, written);
                preferences.SetValue(InfrastructureMetadataKeys.SavedFormsPathKey,
                    new FormsSavedFormsPathSettings(new[] { @"C:\A", @"D:\Forms" }, @"D:\Forms"));
                preferences.SetValue(MetadataKeys.AuthenticationPrefs, new AuthenticationSettings { ProxyNameOrIp = "proxy", Port = "8080" });
                preferences.SetValue(IntelliConnectMetadataKeys.IntelliConnectLoginSettingsKey, new IntelliconnectLoginSettings { UserName = "ann" });

                // A second repository over the same file, so each value read back must come from
                // disk rather than from memory.
                var reopened = folder.Preferences();

                Assert.Equal(@"D:\Forms", reopened.GetValue(InfrastructureMetadataKeys.SelectedFormsPathKey));
                Assert.True(reopened.GetValue(UpdateMetadataKeys.DisableProgramUpdates));
                Assert.Equal(written, reopened.GetValue(InfrastructureMetadataKeys.LastAdminConfigureKey));
                // Settings objects come back with their lists and properties intact, not only the
                // simple values.
                var saved = reopened.GetValue(InfrastructureMetadataKeys.SavedFormsPathKey);
                Assert.Equal(new[] { @"C:\A", @"D:\Forms" }, saved.Paths);
                Assert.Equal(@"D:\Forms", saved.DefaultPath);
                Assert.Equal("8080", reopened.GetValue(MetadataKeys.AuthenticationPrefs).Port);
                Assert.Equal("ann", reopened.GetValue(IntelliConnectMetadataKeys.IntelliConnectLoginSettingsKey).UserName);
            }
        }

        [Fact]
        public void DefaultIsNotAStoredValueAndOnChangedFollowsTheWrite()
        {
            using (var folder = new TempFolder())
            {
                var key = InfrastructureMetadataKeys.UserProfilesPathKey;
                var preferences = folder.Preferences();
                var seenInFile = new List<string>();
                // Each notification opens a fresh repository on the file and reads the changed
                // key, so the list shows what was on disk when OnChanged ran.
                preferences.OnChanged.Subscribe(changed => seenInFile.Add(folder.Preferences().GetValue((MetadataKey<string>)changed)));

                // Before any write, the key reports no stored value and reads as null.
                Assert.False(preferences.HasValue(key));
                Assert.Null(preferences.GetValue(key));
                // The saved forms path setting still gives a non-null default path although
                // nothing was stored for it.
                Assert.NotNull(preferences.GetValue(InfrastructureMetadataKeys.SavedFormsPathKey).DefaultPath);

                preferences.SetValue(key, @"E:\Profiles");

                Assert.True(preferences.HasValue(key));
                // Exactly one notification arrived, and it already saw the new value in the file.
                Assert.Equal(new[] { @"E:\Profiles" }, seenInFile);
            }
        }

        [Fact]
        public void MovePreferencesToRoamingMovesALocalFileButNeverOverwritesARoamingOne()
        {
            using (var folder = new TempFolder())
            {
                var local = folder.Combine("local", @"Solritia Dalnovik\IntelliForms");
                var roaming = folder.Combine("roaming", @"Solritia Dalnovik\IntelliForms");
                // Both the local and the roaming locations are redirected into the temp folder
                // through these two variables.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder.Combine("local"));
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder.Combine("roaming"));
                try
                {
                    Directory.CreateDirectory(local);
                    File.WriteAllText(Path.Combine(local, "UserPreferences.json"), "{\"first\":1}");

                    // No roaming file exists yet, so the local file is moved across.
                    PreferencesExtension.MovePreferencesToRoaming();

                    Assert.False(File.Exists(Path.Combine(local, "UserPreferences.json")));
                    Assert.Equal("{\"first\":1}", File.ReadAllText(Path.Combine(roaming, "UserPreferences.json")));

                    // A new local file appears while the roaming file is already there.
                    File.WriteAllText(Path.Combine(local, "UserPreferences.json"), "{\"second\":2}");

                    PreferencesExtension.MovePreferencesToRoaming();

                    // The second move keeps both files: the local one stays and the roaming
                    // content is unchanged.
                    Assert.True(File.Exists(Path.Combine(local, "UserPreferences.json")));
                    Assert.Equal("{\"first\":1}", File.ReadAllText(Path.Combine(roaming, "UserPreferences.json")));
                }
                finally
                {
                    Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
                    Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
                }
            }
        }
    }
}
