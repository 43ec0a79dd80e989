/*
 * Registers three things in a Unity container. The first is the preference repository, as one
 * container-owned instance backed by a JSON file in the data folder. The second is a fixed
 * security manager. The third is a lookup built from an embedded resource. The preference updaters
 * and the path provider arrive through MEF. A separate static method moves an older preferences
 * file from the local to the roaming application-data folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Reflection;
using Sollavo.Core.Diagnostics;
using Sollavo.Core.IO;
using Sollavo.Core.Security;
using Sollavo.IntelliForms.Infrastructure.Interfaces;
using Sollavo.IntelliForms.Infrastructure.Storage;
using Sollavo.IntelliForms.IntelliConnect;
using Sollavo.IntelliForms.Preferences;
using Unity;
using Unity.Extension;
using Unity.Injection;
using Unity.Lifetime;

namespace Sollavo.IntelliForms.Shell
{
    internal class PreferencesExtension : UnityContainerExtension
    {
        private readonly IEnumerable<IPreferenceUpdater> _preferenceUpdaters;
        private readonly PathProvider _pathProvider;


        [ImportingConstructor]
        public PreferencesExtension([ImportMany] IEnumerable<IPreferenceUpdater> preferenceUpdaters,
            PathProvider pathProvider)
        {
            _preferenceUpdaters = preferenceUpdaters;
            _pathProvider = pathProvider;
        }

        protected override void Initialize()
        {
            // The file path is resolved once, when the extension initializes.
            string preferencesPath = _pathProvider.GetPath(new PathDescriptor(PathClassifications.Data, PrefsFile)).ToString();

            // ContainerControlledLifetimeManager makes the container hand out a single repository.
            // InjectionConstructor supplies the file storage and the updaters as its constructor
            // arguments, so that one storage object serves the repository.
            Container.RegisterType<IPreferenceRepository, PreferencesRepository>(new ContainerControlledLifetimeManager(),
                new InjectionConstructor(
                    new FileBasedPreferencesStorage(preferencesPath),
                    _preferenceUpdaters));

            Container.RegisterInstance(typeof(ISecurityManagerServiceBase), new BaseSecurityManager());
            // The resource is looked up by its manifest name, and the stream is passed straight to
            // PubLookup, whose instance is then registered.
            Stream puBlob = Assembly.GetExecutingAssembly().GetManifestResourceStream("Sollavo.IntelliForms.Shell.Progtble.dat");
            PubLookup pubLookup = new PubLookup(puBlob);
            Container.RegisterInstance(pubLookup);
        }

        private static readonly ILog Logger = LogFactory.GetCurrentClassLogger();
        /// <summary>
        /// Shared by Initialize and by the move to roaming, so both refer to the same file name.
        /// </summary>
        private const string PrefsFile = "UserPreferences.json";

        public static void MovePreferencesToRoaming()
        {
            string localPreferencesDirectory = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                @"Solritia Dalnovik\IntelliForms");
            string roamingPreferencesDirectory = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                @"Solritia Dalnovik\IntelliForms");

            string localPreferencesFileName = Path.Combine(localPreferencesDirectory, PrefsFile);
            string roamingPreferencesFileName = Path.Combine(roamingPreferencesDirectory, PrefsFile);

            try
            {
                // The move happens only when the roaming file is absent and a local one exists, so
                // an existing roaming file is left in place and later runs do nothing.
                if (!File.Exists(roamingPreferencesFileName) &&
                    File.Exists(localPreferencesFileName))
                {
                    // The roaming directory is created first because File.Move needs the target
                    // directory to exist.
                    StorageUtils.CreateReadWriteDirectory(roamingPreferencesDirectory);
                    File.Move(localPreferencesFileName, roamingPreferencesFileName);
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged as a warning and swallowed, so the caller continues with
                // whichever file is present.
                Logger.WarnException("Failed to move preferences from user local location.", ex);
            }

        }
    }
}
