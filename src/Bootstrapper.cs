/*
 * Configures the Prism Unity container for the shell: relocates older data folders, builds a MEF
 * catalog from this assembly and matching DLLs beside the executable, registers core services and
 * container extensions, then resolves and shows the main window. Prism's Run calls
 * ConfigureContainer, CreateShell and InitializeShell in that order.
 */
using System;
using System.Net;
using System.Windows;
using Sollavo.IntelliForms.Infrastructure;
using Sollavo.IntelliForms.Infrastructure.Interfaces;
using Sollavo.IntelliForms.Infrastructure.MefUnityIntegration;
using Sollavo.IntelliForms.Infrastructure.Storage;
using Sollavo.IntelliForms.Printing;
using Sollavo.IntelliForms.Profiles.Interfaces;
using Sollavo.IntelliForms.Profiles.UI;
using Sollavo.IntelliForms.Shell.AdminConfiguration;
using Prism.Unity;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using Sollavo.Core.IO;
using Sollavo.IntelliForms.Forms;
using Unity;

namespace Sollavo.IntelliForms.Shell
{
  internal class Bootstrapper : UnityBootstrapper
  {
    protected override void ConfigureContainer()
    {
      base.ConfigureContainer();
      PathAccessVerifier.ClientsFolder = "Clients";
      PathAccessVerifier.ProfilesFolder = "Profiles";
      MoveLocalAppData();
      RegisterCatalog();

      // TLS1.2 as security protocol just in case
      //	remote locations could switch to TLS1.2
      ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;

      var pathProvider = IntelliformsPathProvider.InitPathProvider();
      Container.RegisterInstance(pathProvider);

      // Registered before the extensions because AddNewExtension resolves each extension from the
      // container, and MefUnityExtension's constructor needs IUserProfilesConfiguration.
      Container.RegisterType<IUserProfilesConfiguration, UserProfilesConfiguration>();
      Container.AddNewExtension<PrintingExtension>();
      Container.AddNewExtension<PreferencesExtension>();
      Container.AddNewExtension<AdminConfigurationExtension>();
      Container.AddNewExtension<MefUnityExtension>();
      Container.AddNewExtension<UnityExtensionsExtension>();

    }

    private void RegisterCatalog()
    {
      // Parts come from the executing assembly plus files in the application base directory whose
      // names match either prefix pattern.
      var catalog = new AggregateCatalog(
        new AssemblyCatalog(Assembly.GetExecutingAssembly())
        , new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Sollavo.*")
        , new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "ELDETEC.*")
      );

      Container.RegisterCatalog(catalog, false);
    }

    private static void MoveLocalAppData()
    {
      PreferencesExtension.MovePreferencesToRoaming();
      MefUnityExtension.MoveMastersToProgramData();
    }

    protected override DependencyObject CreateShell()
    {
      // Resolving through the container lets it satisfy MainWindow's importing constructor.
      return Container.Resolve<MainWindow>();
    }

    protected override void InitializeShell()
    {
      // The resolved shell is only shown when it is a Window; otherwise MainWindow stays null.
      Application.Current.MainWindow = Shell as Window;
      if (Application.Current.MainWindow != null)
      {
        Application.Current.MainWindow.Show();  //Calling Show() triggers the MainWindow.MainWindowLoaded() event handler where all shell services are loaded.
      }
    }
  }
}
