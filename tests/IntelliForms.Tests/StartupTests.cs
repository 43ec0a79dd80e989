/*
 * Builds a Unity container the way the application configures it and checks that MEF parts and
 * Unity services resolve through each other. The container combines a MEF type catalog with the
 * preferences, admin configuration and unity-extension extensions. RecordingContainerExtension
 * captures the container it was added to, which shows that exported container extensions are run.
 * The two updater parts show that each export of a contract is returned for an enumerable, and
 * that both updaters have written their values by the time the preference repository is resolved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using Sollavo.Core.IO;
using Sollavo.IntelliForms.Infrastructure;
using Sollavo.IntelliForms.Infrastructure.Collections;
using Sollavo.IntelliForms.Infrastructure.Interfaces;
using Sollavo.IntelliForms.Infrastructure.Interfaces.Processors;
using Sollavo.IntelliForms.Infrastructure.MefUnityIntegration;
using Sollavo.IntelliForms.Infrastructure.Storage;
using Sollavo.IntelliForms.Preferences;
using Sollavo.IntelliForms.Shell;
using Sollavo.IntelliForms.Shell.AdminConfiguration;
using Unity;
using Xunit;

namespace Sollavo.IntelliForms.Tests
{
    [Export(typeof(IntelliFormsContainerExtension))]
    public class RecordingContainerExtension : IntelliFormsContainerExtension
    {
        /// <summary>
        /// Static so the test can read it after the container has created the extension; tests run
        /// one at a time, so no other test overwrites it in between.
        /// </summary>
        public static IUnityContainer AddedTo { get; set; }

        protected override void Initialize()
        {
            AddedTo = Container;
        }
    }

    public class StartupTests
    {
        /// <summary>
        /// Fills a container the way Bootstrapper.ConfigureContainer does, over the WPF-free parts.
        /// </summary>
        private static IUnityContainer Configure(TempFolder folder, params Type[] moreParts)
        {
            var container = new UnityContainer();
            // The fixed parts come first and any extra parts from the caller are appended to the
            // same catalog.
            container.RegisterCatalog(new TypeCatalog(new[]
            {
                typeof(ApplicationStartupAccessVerifier), typeof(LogUserIntelliconnectCredentials),
                typeof(PathAccessVerifier), typeof(DataPathRepository), typeof(FileSystemDirectory),
                typeof(AdminConfigurationProvider), typeof(RecordingContainerExtension)
            }.Concat(moreParts)), false);
            // Downloads is nested inside Data, and each test creates the Data folder before
            // configuring.
            container.RegisterInstance(folder.PathProvider(folder.Combine("Data"), folder.Combine("Data", "Downloads")));
            // The preferences extension supplies the IPreferenceRepository whose file the first
            // test finds under Data.
            container.AddNewExtension<PreferencesExtension>();
            container.AddNewExtension<AdminConfigurationExtension>();
            container.AddNewExtension<UnityExtensionsExtension>();
            return container;
        }

        [Fact]
        public void ShellPartsResolveWithTheServicesRegisteredInUnity()
        {
            using (var folder = new TempFolder())
            {
                Directory.CreateDirectory(folder.Combine("Data"));
                var container = Configure(folder);
                var preferences = container.Resolve<IPreferenceRepository>();
                preferences.SetValue(InfrastructureMetadataKeys.SelectedFormsPathKey, folder.Combine("Forms"));
                preferences.SetValue(InfrastructureMetadataKeys.SavedFormsPathKey,
                    new Infrastructure.Settings.FormsSavedFormsPathSettings(new[] { folder.Combine("Forms") }, folder.Combine("Forms")));

                var verifier = container.Resolve<IAccessVerifier>();
                // MainWindow imports its listeners this way through the joined MEF container.
                var listener = container.Configure<CompositionIntegrationExtension>().CompositionContainer
                    .GetExports<IApplicationStartupListener, IDictionary<string, object>>().Single();

                // The verifier reads the preferences and the path provider that Unity holds.
                Assert.True(verifier.VerifyAccessToSavedFormsPath());
                Assert.Empty(verifier.VerifyAccessToDataPaths());
                // Resolving the repository and setting values wrote the preferences file into the
                // Data path.
                Assert.True(File.Exists(folder.Combine("Data", "UserPreferences.json")));
                Assert.IsType<LogUserIntelliconnectCredentials>(listener.Value);
                // GetValue falls back to 0.0 when the key is absent, so missing order metadata
                // would fail this check instead of passing quietly.
                Assert.Equal(-100.0, listener.Metadata.GetValue("order", 0.0));
                // The exported extension was added to this same container, not to a separate one.
                Assert.Same(container, RecordingContainerExtension.AddedTo);
            }
        }

        /// <summary>
        /// Two exports of one contract, each writing a different key, so the check shows that both
        /// ran.
        /// </summary>
        [Export(typeof(IPreferenceUpdater))]
        public class FirstUpdater : IPreferenceUpdater
        {
            public void Update(IPreferenceRepository preferences)
            {
                preferences.SetValue(InfrastructureMetadataKeys.UserProfilesPathKey, "first");
            }
        }

        [Export(typeof(IPreferenceUpdater))]
        public class SecondUpdater : IPreferenceUpdater
        {
            public void Update(IPreferenceRepository preferences)
            {
                preferences.SetValue(InfrastructureMetadataKeys.SelectedFormsPathKey, "second");
            }
        }

        [Fact]
        public void EveryExportOfAContractComesBackForAnEnumerable()
        {
            using (var folder = new TempFolder())
            {
                Directory.CreateDirectory(folder.Combine("Data"));
                var container = Configure(folder, typeof(FirstUpdater), typeof(SecondUpdater));

                var preferences = container.Resolve<IPreferenceRepository>();

                // Both updaters come back from the enumerable, not only the last one registered.
                Assert.Equal(2, container.Resolve<IEnumerable<IPreferenceUpdater>>().Count());
                Assert.Equal("first", preferences.GetValue(InfrastructureMetadataKeys.UserProfilesPathKey));
                Assert.Equal("second", preferences.GetValue(InfrastructureMetadataKeys.SelectedFormsPathKey));
            }
        }
    }
}
