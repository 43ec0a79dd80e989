/*
 * Container extension that builds file-based forms storage: a data accessor over the profiles
 * path, a master repository and manifest server per supported year, and the formset factory, each
 * registered under its service interfaces. A static routine moves masters from local application
 * data into a per-user folder under common application data.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using Sollavo.Core.Data.Accessor;
using Sollavo.Core.Diagnostics;
using Sollavo.IntelliForms.Forms;
using Sollavo.IntelliForms.Infrastructure;
using Sollavo.IntelliForms.Infrastructure.Interfaces;
using Sollavo.IntelliForms.Profiles;
using Sollavo.IntelliForms.Profiles.Interfaces;
using Sollavo.IntelliForms.Shell.UI;
using Sollavo.IntelliForms.Update;
using Sollavo.Runtime.Structure.Forms.Client;
using Sollavo.Runtime.Structure.Forms.Common;
using Sollavo.Runtime.Structure.Forms.Masters;
using Sollavo.Runtime.Structure.Forms.Masters.Storage;
using Sollavo.Runtime.Structure.Forms.Masters.Storage.Csv;
using Sollavo.Runtime.Structure.Manifests;
using Prism.Events;
using Unity;
using Unity.Extension;
using Unity.Lifetime;
using Unity.Injection;

namespace Sollavo.IntelliForms.Shell
{
  class MefUnityExtension : UnityContainerExtension
  {
    private readonly IUserProfilesConfiguration _userProfilesConfiguration;
    private static readonly ILog Logger = LogFactory.GetCurrentClassLogger();

    /// <summary>
    /// Unity constructs it when added via AddNewExtension, supplying the profiles configuration.
    /// </summary>
    public MefUnityExtension(IUserProfilesConfiguration userProfilesConfiguration)
    {
      _userProfilesConfiguration = userProfilesConfiguration;
    }

    protected override void Initialize()
    {
      string dataDirectory = _userProfilesConfiguration.Path;

      FileDataAccessor dataAccessor = new FileDataAccessor(dataDirectory);
      dataAccessor.RegisterSerializer(new BinaryDataSerializer());
      dataAccessor.RegisterSerializer(new UnversionedBinaryDataSerializer());
      Container.RegisterInstance<IDataAccessor>(dataAccessor);
      FormKey.UseTaxformRules = false;

      var changeMonitorFactory = new ManifestChangeMonitorFactory();

      FileBasedMultiYearFormMasterRepository fileBasedMultiYearFormMasterRepository =
        new FileBasedMultiYearFormMasterRepository(dataDirectory,
        Enumerable.Range(ApplicationConstants.FirstFormYear, ApplicationConstants.ProductYear - ApplicationConstants.FirstFormYear + 1), (int year) =>
        {
          // Invariant formatting keeps the folder name plain digits whatever the user's culture.
          var yearAsString = year.ToString(CultureInfo.InvariantCulture);
          var yearDirectory = Path.Combine(dataDirectory, @"Assets", yearAsString);
          var repository = new FileBasedFormMasterRepository(Path.Combine(yearDirectory, @"Masters"), false);
          // Passed as a delegate, so app settings are read whenever the manifest server calls it.
          DevModeCsvFormMasterMetadataRepository.AllowFormsNotInManifest allowFormAction = EnableFormsNotInManifest;
          var manifestServer = new ManifestServer(yearAsString, "IF.mft", dataAccessor, changeMonitorFactory.GetChangeMonitor(year), allowFormAction);
          // Where Updater.IgnoreValidations is true for the year, a validator that always passes
          // replaces the default.
          if (Updater.IgnoreValidations(year))
            manifestServer.FormsManifestValidator = new AlwaysValidManifestValidator();
          // Repository and manifest server refer to each other, so both links are set before the
          // pair is returned.
          repository.ManifestServer = manifestServer;
          manifestServer.MasterRepository = repository;
          return Tuple.Create(repository as IFormMasterRepository, manifestServer as IManifestServer);
        }
      );

      // One repository instance under both interfaces, so consumers of either share it.
      Container.RegisterInstance<IManifestChangeMonitorFactory>(changeMonitorFactory);
      Container.RegisterInstance<IFileBasedMultiYearFormMasterRepository>(fileBasedMultiYearFormMasterRepository);
      Container.RegisterInstance<IMultiYearFormMasterRepository>(fileBasedMultiYearFormMasterRepository);
      // Default transient lifetime: each resolution builds a new customized-master repository
      // rooted at Assets under the repository root.
      Container.RegisterType<IMultiYearCustomizedMasterRepository, FileBasedMultiYearCustomizedMasterRepository>(new InjectionConstructor(Path.Combine(fileBasedMultiYearFormMasterRepository.RootDirectory, "Assets")));

      var formsetFactory =
        new IfFormsetFactory(
          new MultiYearActiveFormsetFactory(fileBasedMultiYearFormMasterRepository, false),
          new IfFormsetDataFactory(DefaultFormKeyComparer.Instance)
        );
      Container.RegisterInstance<IMultiYearFormsetFactory>(formsetFactory);
      Container.RegisterInstance<IFormsetPreCalculateInterceptor>(formsetFactory);
      // Container-controlled lifetime makes the aggregator one shared instance.
      Container.RegisterType<IEventAggregator, EventAggregator>(new ContainerControlledLifetimeManager());
      Container.RegisterInstance<IProfileFormResolver>(new ProfileFormResolver());
    }

    public static void MoveMastersToProgramData()
    {
      string newMastersPath = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
        @"Solritia Dalnovik",
        "IntelliForms",
        "Data",
        Environment.UserName
      );

      string oldMastersPath = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
        @"Solritia Dalnovik",
        "IntelliForms",
        "Data"
      );
      try
      {
        // The old local folder is moved only when the per-user folder doesn't exist yet.
        if (!Directory.Exists(newMastersPath) && Directory.Exists(oldMastersPath))
        {
          // Directory.Move needs the parent to exist and the target not to, which the check above
          // guarantees.
          Directory.CreateDirectory(Path.GetDirectoryName(newMastersPath));
          Directory.Move(oldMastersPath, newMastersPath);
        }
      }
      catch (Exception exception)
      {
        // A failed move is only logged, so startup goes on with whatever folders exist.
        Logger.WarnException("Failed to move masters from user local location.", exception);
      }
    }

    private static bool EnableFormsNotInManifest()
    {
      // True only when the key exists and its value matches Boolean.TrueString ignoring case;
      // checking presence first keeps Get's null for a missing key out of the comparison.
      return ConfigurationManager.AppSettings.AllKeys.Contains("EnableFormsNotInManifest")
             &&
             ConfigurationManager.AppSettings.Get("EnableFormsNotInManifest")
                                 .EqualsIgnoreCase(Boolean.TrueString);
    }



  }
}
