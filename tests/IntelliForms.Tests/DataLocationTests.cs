/*
 * Checks how the startup access checks and the data-path plugin treat forms and data folders. The
 * checks use either real temp folders or a fake verifier that marks chosen paths as CD-ROMs or
 * unusable. Each test first stores a forms path in a file-backed preference repository, because
 * both the startup verifier and the plugin read the saved and selected forms paths from it. The
 * Dialogs double records each dialog it is asked to show and answers browse requests from a queue.
 * The tests compare the exact dialog sequence, then the stored preference and the path list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Sollavo.IntelliForms.Infrastructure;
using Sollavo.IntelliForms.Infrastructure.Interfaces;
using Sollavo.IntelliForms.Infrastructure.Settings;
using Sollavo.IntelliForms.Infrastructure.Storage;
using Sollavo.IntelliForms.Preferences;
using Sollavo.IntelliForms.Shell;
using Sollavo.IntelliForms.Shell.Plugins.DataPath;
using Xunit;

namespace Sollavo.IntelliForms.Tests
{
    /// <summary>
    /// Each test creates its own TempFolder and disposes it at the end, so preferences and folders
    /// never carry over between tests.
    /// </summary>
    public class DataLocationTests
    {
        /// <summary>
        /// A path verifier that calls a path usable unless it is listed as a CD-ROM or unusable.
        /// </summary>
        private class FakePathAccessVerifier : IPathAccessVerifier
        {
            /// <summary>
            /// IsCdRom is true only for an exact match in the set's default ordinal comparison, so
            /// listing @"E:\" does not cover @"E:\Forms".
            /// </summary>
            public HashSet<string> CdRoms { get; } = new HashSet<string>();

            public HashSet<string> Unusable { get; } = new HashSet<string>();

            public bool IsCdRom(string path)
            {
                return CdRoms.Contains(path);
            }

            public void Verify(string path)
            {
                // The browse test expects a path that throws here to bring up the unavailable
                // dialog.
                if (Unusable.Contains(path))
                    throw new IOException(path);
            }
        }

        /// <summary>
        /// One object fills all three roles, so a single Shown list records the order of dialogs
        /// across them.
        /// </summary>
        private class Dialogs : IDataLocationDialogPresenter, IFolderBrowseDialogPresenter, IItemHandler
        {
            public List<string> Shown { get; } = new List<string>();

            /// <summary>
            /// Must be filled before any browse; a null entry stands for a cancelled browse, and
            /// Dequeue throws once the queue is empty.
            /// </summary>
            public Queue<string> Choices { get; set; }

            public void ShowInvalidDialog()
            {
                Shown.Add("invalid");
            }

            public void ShowUnavailableDialog()
            {
                Shown.Add("unavailable");
            }

            public string ShowDialog(string initialPath)
            {
                // The starting path is recorded so a test can see that a repeated ask starts from
                // the folder just rejected.
                Shown.Add("browse " + initialPath);
                return Choices.Dequeue();
            }

            public Task OpenAsync(object item)
            {
                // Opening items is not exercised here, so this completes at once.
                return Task.FromResult(0);
            }
        }

        /// <summary>
        /// Writes both keys so the saved and selected forms paths agree; the saved list holds only
        /// this path, which is also its default.
        /// </summary>
        private static void StoreFormsPath(PreferencesRepository preferences, string path)
        {
            preferences.SetValue(InfrastructureMetadataKeys.SavedFormsPathKey, new FormsSavedFormsPathSettings(new[] { path }, path));
            preferences.SetValue(InfrastructureMetadataKeys.SelectedFormsPathKey, path);
        }

        [Fact]
        public void UsableFoldersPassEveryStartupCheck()
        {
            using (var folder = new TempFolder())
            {
                var preferences = folder.Preferences();
                StoreFormsPath(preferences, folder.Combine("Forms"));
                // The real PathAccessVerifier touches the disk, and the Forms folder does not
                // exist yet when the checks run.
                var verifier = new ApplicationStartupAccessVerifier(
                    folder.PathProvider(folder.Combine("Data"), folder.Combine("Downloads")), preferences, new PathAccessVerifier());

                Assert.True(verifier.VerifyAccessToSavedFormsPath());
                Assert.True(verifier.VerifyAccessToSelectedFormsPath());
                Assert.Empty(verifier.VerifyAccessToDataPaths());
                // Passing the checks leaves Clients and Profiles created under the forms folder,
                // named by the static folder names TempFolder sets.
                Assert.True(Directory.Exists(folder.Combine("Forms", "Clients")));
                Assert.True(Directory.Exists(folder.Combine("Forms", "Profiles")));
            }
        }

        [Fact]
        public void UnusableDataFoldersAreListedOnce()
        {
            using (var folder = new TempFolder())
            {
                // Blocked returns the path of a file, so creating a directory at that path fails.
                var blocked = folder.Blocked("Data");
                var preferences = folder.Preferences();
                StoreFormsPath(preferences, folder.Blocked("Forms"));
                var accessVerifier = new PathAccessVerifier();

                var dataOnly = new ApplicationStartupAccessVerifier(folder.PathProvider(blocked, folder.Combine("Downloads")), preferences, accessVerifier);
                // Data and downloads point at the same blocked path, and the result must still
                // list it only once.
                var oneFolder = new ApplicationStartupAccessVerifier(folder.PathProvider(blocked, blocked), preferences, accessVerifier);

                // The stored forms path is blocked too, so the saved-path check fails.
                Assert.False(dataOnly.VerifyAccessToSavedFormsPath());
                Assert.Equal(new[] { blocked }, dataOnly.VerifyAccessToDataPaths().ToArray());
                Assert.Equal(new[] { blocked }, oneFolder.VerifyAccessToDataPaths().ToArray());
            }
        }

        [Fact]
        public void ACdRomFailsTheChecksEvenWhenItCouldBeWritten()
        {
            using (var folder = new TempFolder())
            {
                var preferences = folder.Preferences();
                // E:\Forms is never created, and the fake has no unusable paths, so Verify never
                // throws; both failures come from the CD-ROM test alone.
                StoreFormsPath(preferences, @"E:\Forms");
                var pathAccessVerifier = new FakePathAccessVerifier { CdRoms = { @"E:\Forms" } };
                var verifier = new ApplicationStartupAccessVerifier(folder.PathProvider("data", "downloads"), preferences, pathAccessVerifier);

                Assert.False(verifier.VerifyAccessToSavedFormsPath());
                Assert.False(verifier.VerifyAccessToSelectedFormsPath());
            }
        }

        /// <summary>
        /// Each double is wrapped in Lazy, so the plugin receives the same Dialogs object for all
        /// three roles.
        /// </summary>
        private static DataPathPlugin Plugin(PreferencesRepository preferences, FakePathAccessVerifier pathAccessVerifier, Dialogs dialogs)
        {
            return new DataPathPlugin(new DataPathRepository(preferences), preferences,
                new Lazy<IDataLocationDialogPresenter>(() => dialogs), new Lazy<IFolderBrowseDialogPresenter>(() => dialogs),
                new Lazy<IItemHandler>(() => dialogs), new Lazy<IPathAccessVerifier>(() => pathAccessVerifier));
        }

        [Fact]
        public void ASelectedLocationIsStoredOnlyWhenUsable()
        {
            using (var folder = new TempFolder())
            {
                var preferences = folder.Preferences();
                StoreFormsPath(preferences, @"C:\Forms");
                var pathAccessVerifier = new FakePathAccessVerifier { CdRoms = { @"E:\" }, Unusable = { @"\\server\gone" } };
                var dialogs = new Dialogs();
                var plugin = Plugin(preferences, pathAccessVerifier, dialogs);
                var changes = new List<string>();
                plugin.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);

                // These three rejected values bring up only two dialogs, invalid then unavailable,
                // and none of them changes the selection or the path list.
                plugin.SelectedDataPath = "System.Windows.Documents.Hyperlink";
                plugin.SelectedDataPath = @"E:\";
                plugin.SelectedDataPath = @"\\server\gone";

                Assert.Equal(new[] { "invalid", "unavailable" }, dialogs.Shown);
                Assert.Equal(@"C:\Forms", plugin.SelectedDataPath);
                Assert.Equal(new[] { @"C:\Forms" }, plugin.DataPaths);

                // A usable new path becomes the selection, is written to preferences and is
                // appended after the existing path.
                plugin.SelectedDataPath = @"D:\Shared";

                Assert.Equal(@"D:\Shared", preferences.GetValue(InfrastructureMetadataKeys.SelectedFormsPathKey));
                Assert.Equal(new[] { @"C:\Forms", @"D:\Shared" }, plugin.DataPaths);
                // Distinct drops repeated notifications, so only which names were raised and the
                // order they first appeared are checked.
                Assert.Equal(new[] { "SelectedDataPath", "DataPaths" }, changes.Distinct());
            }
        }

        [Fact]
        public void BrowsingAsksUntilAUsableFolderAndACancelStoresNothing()
        {
            using (var folder = new TempFolder())
            {
                var preferences = folder.Preferences();
                StoreFormsPath(preferences, @"C:\Forms");
                var pathAccessVerifier = new FakePathAccessVerifier { Unusable = { @"\\server\gone" } };
                // The queue answers three browses: an unreachable share, then a usable folder,
                // then null for the second command.
                var dialogs = new Dialogs { Choices = new Queue<string>(new[] { @"\\server\gone", @"D:\Shared", null }) };
                var plugin = Plugin(preferences, pathAccessVerifier, dialogs);

                plugin.BrowseToDataCommand.Execute("Menu");

                // The first browse starts at the selected path. After the unavailable dialog it
                // asks again from the rejected share, and D:\Shared is then accepted.
                Assert.Equal(new[] { @"browse C:\Forms", "unavailable", @"browse \\server\gone" }, dialogs.Shown);
                Assert.Equal(@"D:\Shared", preferences.GetValue(InfrastructureMetadataKeys.SelectedFormsPathKey));
                Assert.Equal(new[] { @"C:\Forms", @"D:\Shared" }, plugin.DataPaths);

                // This browse gets the null choice, so the selection and the list stay as they
                // were.
                plugin.BrowseToDataCommand.Execute("Menu");

                Assert.Equal(@"D:\Shared", preferences.GetValue(InfrastructureMetadataKeys.SelectedFormsPathKey));
                Assert.Equal(new[] { @"C:\Forms", @"D:\Shared" }, plugin.DataPaths);
            }
        }
    }
}
