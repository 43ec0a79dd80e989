/*
 * Checks that MefUnityExtension wires the forms-data services into a Unity container, and that it
 * moves old local masters into the machine-wide per-user folder. The first test registers only the
 * preferences and a profiles configuration. It then resolves each contract and checks the concrete
 * types, the shared instances and the repository's root folder. The second test redirects the
 * local data location into a temp folder and runs the move twice, once with the per-user target
 * folder present and once without it.
 */
using System;
using System.IO;
using Sollavo.Core.Data.Accessor;
using Sollavo.IntelliForms.Forms;
using Sollavo.IntelliForms.Infrastructure;
using Sollavo.IntelliForms.Infrastructure.Interfaces;
using Sollavo.IntelliForms.Profiles;
using Sollavo.IntelliForms.Profiles.Interfaces;
using Sollavo.IntelliForms.Profiles.UI;
using Sollavo.IntelliForms.Shell;
using Sollavo.Runtime.Structure.Forms.Client;
using Sollavo.Runtime.Structure.Forms.Masters;
using Sollavo.Runtime.Structure.Forms.Masters.Storage;
using Sollavo.Runtime.Structure.Manifests;
using Prism.Events;
using Unity;
using Xunit;

namespace Sollavo.IntelliForms.Tests
{
    public class FormsDataTests
    {
        [Fact]
        public void FormsDataIsRootedAtTheProfilesPath()
        {
            using (var folder = new TempFolder())
            {
                var preferences = folder.Preferences();
                // This is the profiles path that the master repository must report as its root
                // directory.
                preferences.SetValue(InfrastructureMetadataKeys.UserProfilesPathKey, folder.Combine("Profiles"));
                var container = new UnityContainer();
                container.RegisterInstance<IPreferenceRepository>(preferences);
                container.RegisterType<IUserProfilesConfiguration, UserProfilesConfiguration>();

                // Added after the preferences and the profiles configuration are registered; the
                // root directory checked below comes from that profiles path.
                container.AddNewExtension<MefUnityExtension>();

                var masters = container.Resolve<IFileBasedMultiYearFormMasterRepository>();
                // Both master contracts must give back one object, not two.
                Assert.Same(masters, container.Resolve<IMultiYearFormMasterRepository>());
                Assert.Equal(folder.Combine("Profiles"), masters.RootDirectory);
                Assert.IsType<FileDataAccessor>(container.Resolve<IDataAccessor>());
                Assert.IsType<ManifestChangeMonitorFactory>(container.Resolve<IManifestChangeMonitorFactory>());
                Assert.IsType<FileBasedMultiYearCustomizedMasterRepository>(container.Resolve<IMultiYearCustomizedMasterRepository>());
                // One formset factory object serves as both the factory and the pre-calculate
                // interceptor.
                Assert.Same(container.Resolve<IMultiYearFormsetFactory>(), container.Resolve<IFormsetPreCalculateInterceptor>());
                Assert.IsType<IfFormsetFactory>(container.Resolve<IMultiYearFormsetFactory>());
                Assert.IsType<ProfileFormResolver>(container.Resolve<IProfileFormResolver>());
                // Two resolves return the same event aggregator, so it is a single shared
                // instance.
                Assert.Same(container.Resolve<IEventAggregator>(), container.Resolve<IEventAggregator>());
            }
        }

        [Fact]
        public void OldLocalMastersAreMovedOnlyWhileThePerUserFolderIsMissing()
        {
            using (var folder = new TempFolder())
            {
                var oldMasters = folder.Combine("local", "Solritia Dalnovik", "IntelliForms", "Data");
                // The machine-wide root lies under the real common application data folder,
                // outside the temp folder, so the test has to clean it up itself.
                var machineRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Solritia Dalnovik");
                var perUser = Path.Combine(machineRoot, "IntelliForms", "Data", Environment.UserName);
                // Records whether the root already existed, so cleanup deletes it only if this
                // test created it.
                var createdMachineRoot = !Directory.Exists(machineRoot);
                // Points the local data location into the temp folder, which is where the old
                // masters are placed below.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder.Combine("local"));
                try
                {
                    Directory.CreateDirectory(oldMasters);
                    File.WriteAllText(Path.Combine(oldMasters, "IF.mft"), "manifest");
                    Directory.CreateDirectory(perUser);

                    // The per-user folder already exists, so this move must leave the old masters
                    // in place.
                    MefUnityExtension.MoveMastersToProgramData();

                    Assert.True(Directory.Exists(oldMasters));

                    // A non-recursive delete throws on a non-empty folder, so this also shows that
                    // the first move copied nothing in.
                    Directory.Delete(perUser);
                    MefUnityExtension.MoveMastersToProgramData();

                    Assert.False(Directory.Exists(oldMasters));
                    // Once the target folder was missing, the manifest moved into it with its
                    // content kept.
                    Assert.Equal("manifest", File.ReadAllText(Path.Combine(perUser, "IF.mft")));
                }
                finally
                {
                    // Clearing the variable restores the default location for later tests, which
                    // run one at a time.
                    Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
                    if (createdMachineRoot && Directory.Exists(machineRoot))
                        Directory.Delete(machineRoot, true);
                }
            }
        }
    }
}
