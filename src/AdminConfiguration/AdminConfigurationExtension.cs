/*
 * Applies an administrator XML file from a shared folder to the user's preferences when this Unity
 * extension initializes. AdminConfigurationProvider opens the file and reports its last write
 * time. Configure compares that time with the time stored from the last run and parses the XML
 * only when no time is stored or the file is newer. It then records the file's time even if
 * parsing failed. The private Configure copies DataPath, UserProfilesPath, ProxyName, ProxyPort
 * and DisableProgramUpdates into the preference repository, each only when its element is present
 * and not blank.
 */
using System;
using System.ComponentModel.Composition;
using System.Xml.Linq;
using Sollavo.Core.Diagnostics;
using Sollavo.IntelliForms.Infrastructure;
using Sollavo.IntelliForms.Infrastructure.Interfaces;
using Sollavo.IntelliForms.Infrastructure.Settings;
using Sollavo.IntelliForms.InternetProxy;
using Sollavo.IntelliForms.Update;
using Unity.Extension;

namespace Sollavo.IntelliForms.Shell.AdminConfiguration
{
    /// <summary>
    /// Initialize runs Configure when the extension is added to a container, so the admin file is
    /// checked at that point.
    /// </summary>
    public class AdminConfigurationExtension : UnityContainerExtension
    {
        private static readonly ILog Logger = LogFactory.GetCurrentClassLogger();

        private readonly IPreferenceRepository _preferenceRepository;
        private readonly IAdminConfigurationProvider _adminConfigurationProvider;
        private readonly IDirectory _directory;

        [ImportingConstructor]
        public AdminConfigurationExtension(IPreferenceRepository preferenceRepository, IAdminConfigurationProvider adminConfigurationProvider, IDirectory directory)
        {
            _preferenceRepository = preferenceRepository;
            _adminConfigurationProvider = adminConfigurationProvider;
            _directory = directory;
        }

        protected override void Initialize()
        {
            Configure();
        }

        public void Configure()
        {
            AdminConfigurationInfo info;
            // Provide returns null when the file is missing or cannot be opened; otherwise the
            // using block disposes the stream on every exit path, including the early return
            // below.
            using (var reader = _adminConfigurationProvider.Provide(out info))
            {
                if(reader == null)
                    return;

                // With no stored time the file counts as new and is applied.
                var isNewVersion = true;
                if (_preferenceRepository.HasValue(InfrastructureMetadataKeys.LastAdminConfigureKey))
                {
                    // Example: stored 09:00, file written 10:00, so the file is applied; stored
                    // 10:00 and file still 10:00, so it is skipped until the file is rewritten.
                    isNewVersion = _preferenceRepository.GetValue<DateTime>(InfrastructureMetadataKeys.LastAdminConfigureKey) < info.LastModified;
                }

                if(!isNewVersion)
                    return;

                try
                {
                    Configure(XDocument.Load(reader));
                }
                catch (Exception ex)
                {
                    Logger.ErrorException("Error loading admin configurations", ex);    // not UserMessageException since we don't know who we're throwing at, could even be Internal.
                }

                // Recorded even after a load error, so a malformed file is not retried until its
                // write time changes.
                _preferenceRepository.SetValue(InfrastructureMetadataKeys.LastAdminConfigureKey, info.LastModified);
            }
        }

        private void Configure(XDocument document)
        {
            // Element on the document matches only the root, so a file whose root is not
            // AdminConfiguration changes nothing.
            var config = document.Element("AdminConfiguration");

            if(config == null)
                return;
            
            // DataPath is applied only when saved-forms settings are already stored.
            var currentSavedFormsPathSettings = _preferenceRepository.GetValue<FormsSavedFormsPathSettings>(InfrastructureMetadataKeys.SavedFormsPathKey);

            if (currentSavedFormsPathSettings != null)
            {
                var defaultPath = config.Element("DataPath");
                if (defaultPath != null && !defaultPath.Value.IsNullOrWhiteSpace())
                {
                    // Variables such as %USERPROFILE% are expanded. The saved-forms list is
                    // replaced by this single path, which also becomes the selected path.
                    var path = Environment.ExpandEnvironmentVariables(defaultPath.Value);
                    currentSavedFormsPathSettings.DefaultPath = path;
                    _preferenceRepository.SetValue(InfrastructureMetadataKeys.SavedFormsPathKey, new FormsSavedFormsPathSettings(new []{path}, path));
                    _preferenceRepository.SetValue(InfrastructureMetadataKeys.SelectedFormsPathKey, path);
                }
            }

            var profilesPath = config.Element("UserProfilesPath");
            // Unlike DataPath, this value is not expanded and is stored only if the directory
            // exists.
            if (profilesPath != null && !profilesPath.Value.IsNullOrWhiteSpace() && _directory.Exists(profilesPath.Value))
            {
                _preferenceRepository.SetValue(InfrastructureMetadataKeys.UserProfilesPathKey, profilesPath.Value);
            }

            // Proxy values override only existing authentication settings, and the port is kept as
            // text. The settings are written back even when neither proxy element is present.
            var proxySettings = _preferenceRepository.GetValue<AuthenticationSettings>(MetadataKeys.AuthenticationPrefs);
            if (proxySettings != null)
            {
                var proxyName = config.Element("ProxyName");
                if (proxyName != null && !proxyName.Value.IsNullOrWhiteSpace())
                {
                    proxySettings.ProxyNameOrIp = proxyName.Value;
                }
                
                var proxyPort = config.Element("ProxyPort");
                if (proxyPort != null && !proxyPort.Value.IsNullOrWhiteSpace())
                {
                    proxySettings.Port = proxyPort.Value;
                }

                _preferenceRepository.SetValue(MetadataKeys.AuthenticationPrefs, proxySettings);
            }
            
            var disableProgramUpdates = config.Element("DisableProgramUpdates");
            if (disableProgramUpdates != null && !disableProgramUpdates.Value.IsNullOrWhiteSpace())
            {
                bool disable;
                // Boolean.TryParse accepts only "true" or "false", ignoring case and surrounding
                // white space; other text such as "yes" leaves the preference untouched.
                if (Boolean.TryParse(disableProgramUpdates.Value, out disable))
                {
                    _preferenceRepository.SetValue(UpdateMetadataKeys.DisableProgramUpdates, disable);
                }
            }
        }
    }

    
    /// <summary>
    /// LastModified is filled from the file's local last write time and stays at its default when
    /// no file exists.
    /// </summary>
    public class AdminConfigurationInfo
    {
        public DateTime LastModified;
    }

    public interface IAdminConfigurationProvider
    {
        System.IO.Stream Provide(out AdminConfigurationInfo info);
    }

    [Export(typeof(IAdminConfigurationProvider))]
    public class AdminConfigurationProvider : IAdminConfigurationProvider
    {
        private const string AdminFileName = "IntelliFormsAdmin.xml";

        private static readonly ILog Logger = LogFactory.GetCurrentClassLogger();
        private readonly Sollavo.Core.IO.PathProvider _pathProvider;

        [ImportingConstructor]
        public AdminConfigurationProvider(Sollavo.Core.IO.PathProvider pathProvider)
        {
            _pathProvider = pathProvider;
        }

        public System.IO.Stream Provide(out AdminConfigurationInfo info)
        {
            info = new AdminConfigurationInfo();

            // The file is looked up under the root for the combined Shared and Firm
            // classifications.
            var sharedDir = _pathProvider.GetRoot(Core.IO.PathClassifications.Shared | Core.IO.PathClassifications.Firm);
            var configurationFile = new System.IO.FileInfo(System.IO.Path.Combine(sharedDir.FullName, AdminFileName));
            try
            {
                if (!configurationFile.Exists)
                    return null;

                info.LastModified = configurationFile.LastWriteTime;
                // The caller owns the returned stream and must dispose it.
                return new System.IO.FileStream(configurationFile.FullName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            }
            catch(Exception ex)
            {
                // I/O errors are logged and null is returned, so Configure neither applies nor
                // records anything.
                Logger.ErrorException("Error reading admin configurations", ex);
            }

            return null;
        }
    }
}
