/*
 * Checks at startup whether the configured forms folders and the downloads and data folders can be
 * used. Each path is handed to the imported path verifier, and any exception it throws counts as
 * no access. The two forms-path checks return one flag and reject a CD-ROM path before calling
 * Verify. The data-path check returns the paths that failed. The class is exported through MEF as
 * the access verifier.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Sollavo.Core.IO;
using Sollavo.IntelliForms.Infrastructure;
using Sollavo.IntelliForms.Infrastructure.Interfaces;
using Sollavo.IntelliForms.Infrastructure.Settings;
using Sollavo.Metadata;

namespace Sollavo.IntelliForms.Shell
{
    [Export(typeof(IAccessVerifier))]
    public class ApplicationStartupAccessVerifier : IAccessVerifier
    {
        private readonly PathProvider _pathProvider;
        private readonly IPreferenceRepository _preferences;
        private readonly IPathAccessVerifier _pathAccessVerifier;

        [ImportingConstructor]
        public ApplicationStartupAccessVerifier(PathProvider pathProvider, IPreferenceRepository preferences,
            IPathAccessVerifier pathAccessVerifier)
        {
            _pathProvider = pathProvider;
            _preferences = preferences;
            _pathAccessVerifier = pathAccessVerifier;
        }

        public bool VerifyAccessToSavedFormsPath()
        {
            // Takes DefaultPath from the saved-forms settings object, whereas the selected-path
            // check below reads a plain string preference.
            var path = _preferences.GetValue<FormsSavedFormsPathSettings>(InfrastructureMetadataKeys.SavedFormsPathKey).DefaultPath;

            // A CD-ROM path counts as inaccessible without calling Verify at all.
            if (_pathAccessVerifier.IsCdRom(path))
                return false;

            try
            {
                // Verify reports failure only by throwing; any exception, of any type, becomes
                // false.
                _pathAccessVerifier.Verify(path);
            }
            catch
            {
                return false;
            }

            return true;
        }

        public bool VerifyAccessToSelectedFormsPath()
        {
            var path = _preferences.GetValue<string>(InfrastructureMetadataKeys.SelectedFormsPathKey);

            if (_pathAccessVerifier.IsCdRom(path))
                return false;

            try
            {
                _pathAccessVerifier.Verify(path);
            }
            catch
            {
                return false;
            }

            return true;
        }

        public IEnumerable<string> VerifyAccessToDataPaths()
        {
            List<string> result = new List<string>
            {
                _pathProvider.GetPath(new PathDescriptor(PathClassifications.Downloads)).ToString(),
                _pathProvider.GetPath(new PathDescriptor(PathClassifications.Data)).ToString()
            };

            // Where is lazy: TestPathAccess runs only when the caller enumerates the result, and
            // it runs again on each new enumeration.
            var resultFailed = result.Where(path => !TestPathAccess(path));

            // If both descriptors resolve to the same failing folder, Distinct collapses them so
            // that the folder is listed once.
            return resultFailed.Distinct();
        }

        private bool TestPathAccess(string path)
        {
            try
            {
                _pathAccessVerifier.Verify(path);
            }
            catch
            {
                return false;
            }

            return true;
        }
    }
}
