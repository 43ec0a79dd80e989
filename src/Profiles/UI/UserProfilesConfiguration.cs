/*
 * Resolves the profiles folder anew on every read of Path from the stored UserProfilesPathKey
 * preference, so a value stored later takes effect without rebuilding this object.
 */
using System;
using Sollavo.IntelliForms.Infrastructure;
using Sollavo.IntelliForms.Infrastructure.Interfaces;
using Sollavo.IntelliForms.Profiles.Interfaces;

namespace Sollavo.IntelliForms.Profiles.UI
{
    public class UserProfilesConfiguration : IUserProfilesConfiguration
    {
        private readonly IPreferenceRepository _preferences;

        public UserProfilesConfiguration(IPreferenceRepository preferences)
        {
            _preferences = preferences;
        }

        /// <summary>
        /// The folder the admin file set, else the user's own folder under the machine's data.
        /// </summary>
        public string Path
        {
            get
            {
                var path = _preferences.GetValue(InfrastructureMetadataKeys.UserProfilesPathKey);
                // Whitespace-only text counts as unset. The fallback sits under the machine-wide
                // application data and ends in the current login name, so each user gets a
                // separate folder.
                return path.IsNullOrWhiteSpace()
                    ? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        "Solritia Dalnovik", "IntelliForms", "Data", Environment.UserName)
                    : path;
            }
        }
    }
}
