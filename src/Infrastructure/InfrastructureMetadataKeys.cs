/*
 * Declares the preference keys for infrastructure settings. The saved and selected data locations
 * default to an IntelliForms folder under the user's Documents.
 */
using System;
using System.IO;
using Sollavo.IntelliForms.Infrastructure.Settings;
using Sollavo.Metadata;

namespace Sollavo.IntelliForms.Infrastructure
{
    public static class InfrastructureMetadataKeys
    {
        // Declared first, so the keys below see it initialized.
        private static readonly string DefaultFormsPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "IntelliForms");

        public static readonly MetadataKey<DateTime> LastAdminConfigureKey = new MetadataKey<DateTime>("LastAdminConfigure");

        /// <summary>
        /// By default the saved list holds just that folder, which is also the default path.
        /// </summary>
        public static readonly MetadataKey<FormsSavedFormsPathSettings> SavedFormsPathKey =
            new MetadataKey<FormsSavedFormsPathSettings>("SavedFormsPath",
                new FormsSavedFormsPathSettings(new[] { DefaultFormsPath }, DefaultFormsPath));

        /// <summary>
        /// This matches the saved list's default, so the selected location starts among the saved
        /// ones.
        /// </summary>
        public static readonly MetadataKey<string> SelectedFormsPathKey = new MetadataKey<string>("SelectedFormsPath", DefaultFormsPath);

        public static readonly MetadataKey<string> UserProfilesPathKey = new MetadataKey<string>("UserProfilesPath");
    }
}
