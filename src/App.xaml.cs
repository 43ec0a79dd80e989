/*
 * Starts the WPF application: configures Application Insights, runs the bootstrapper that builds
 * the container and shows the main window, and installs a global access-key filter.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Extensibility;
using Sollavo.Core.Diagnostics.Metrics;
using Sollavo.IntelliForms.Infrastructure;
using Sollavo.IntelliForms.Shell.AdminConfiguration;
using Sollavo.UI.Wpf;

namespace Sollavo.IntelliForms.Shell
{
  public partial class App
  {
    protected override void OnStartup(StartupEventArgs e)
    {
      base.OnStartup(e);

      ConfigureTelemetry();

      var eventMetricService = EventMetricService.Default;

      var bootstrapper = new Bootstrapper();
      bootstrapper.Run();
      // As a class handler on UIElement, this sees every access-key press routed through any
      // element.
      EventManager.RegisterClassHandler(
        typeof(UIElement),
        AccessKeyManager.AccessKeyPressedEvent,
        new AccessKeyPressedEventHandler(OnAccessKeyPressed)
      );
    }
    private static void OnAccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
    {
      // An unscoped, untargeted press is swallowed unless Alt is held or a menu item has focus, so
      // a bare letter key activates nothing.
      if (!e.Handled && e.Scope == null && e.Target == null)
      {
        if ((Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt || Keyboard.FocusedElement is MenuItem)
          return;

        e.Target = null;
        e.Handled = true;
      }
      else if (e.Target != null && Keyboard.FocusedElement is MenuItem)
      {
        // While a menu item has focus, only menu-item targets keep the key; any other target is
        // cleared and the press handled.
        if (e.Target is MenuItem)
          return;

        e.Target = null;
        e.Handled = true;
      }
    }

    private void ConfigureTelemetry()
    {
      // App Insights
      TelemetryConfiguration.Active.InstrumentationKey = @"00000000-0000-0000-0000-000000000000";
      // Added to the active configuration, so clients created later run these initializers on each
      // telemetry item.
      TelemetryConfiguration.Active.TelemetryInitializers.Add(new SessionContextInitializer());
      TelemetryConfiguration.Active.TelemetryInitializers.Add(new MachineIdContextInitializer());
      TelemetryConfiguration.Active.TelemetryInitializers.Add(
        new AppNameContextInitializer(ApplicationConstants.ProductIdWithYear)
      );
      TelemetryConfiguration.Active.TelemetryInitializers.Add(new DeviceContextInitializer());
    }

    protected override void OnExit(ExitEventArgs exitEventArgs)
    {
      // Flushes before base exit so buffered telemetry is sent while the process is still alive.
      var insightsTelemetry = new TelemetryClient();
      insightsTelemetry.Flush();
      base.OnExit(exitEventArgs);
    }
  }
}
