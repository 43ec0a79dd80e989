/*
 * Hosts the shell window: runs imported startup listeners after load, swaps keyboard bindings as
 * the selected manager changes, and cycles managers with Ctrl+Tab. Closing is two-phase: the first
 * Closing event is cancelled while closing and closed listeners are awaited, and only after all
 * finish does the window close itself. Three flags coordinate the Closing handler with the async
 * close routine.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using Sollavo.IntelliForms.BaseModels.Interfaces;
using Sollavo.IntelliForms.Infrastructure;
using Sollavo.IntelliForms.Infrastructure.Collections;
using Sollavo.IntelliForms.Infrastructure.Interfaces.Processors;
using Sollavo.Runtime.Windows;

namespace Sollavo.IntelliForms.Shell
{
  [Export]
  public partial class MainWindow
  {
    /// <summary>
    /// Set once every listener has finished, letting the next Closing event through without
    /// rerunning them.
    /// </summary>
    private bool _ignoreEventAndCloseApp;
    /// <summary>
    /// True only during MainWindowClosing, so the close routine knows whether a close is already
    /// under way.
    /// </summary>
    private bool _inClosingEvent;
    /// <summary>
    /// Blocks a second listener pass while one is still awaiting.
    /// </summary>
    private bool _closingApp;
    private readonly IEnumerable<Lazy<IApplicationStartupListener, IDictionary<string, object>>> _applicationStartupListeners;
    private readonly IEnumerable<Lazy<IApplicationClosingListener, IDictionary<string, object>>> _applicationClosingListeners;
    private readonly IEnumerable<Lazy<IApplicationClosedListener, IDictionary<string, object>>> _applicationClosedListeners;
    private readonly MainWindowViewModel _vm;

    [ImportingConstructor]
    public MainWindow(MainWindowViewModel vm,
                      [ImportMany] IEnumerable<Lazy<IApplicationStartupListener, IDictionary<string, object>>> applicationStartupListeners,
                      [ImportMany] IEnumerable<Lazy<IApplicationClosingListener, IDictionary<string, object>>> applicationClosingListeners,
                      [ImportMany] IEnumerable<Lazy<IApplicationClosedListener, IDictionary<string, object>>> applicationClosedListeners)
    {
      HwndSource.DefaultAcquireHwndFocusInMenuMode = false;
      // Ascending 'order' metadata, 0.0 when absent; OrderBy is stable, so ties keep import order.
      _applicationStartupListeners = applicationStartupListeners.OrderBy(lazy => lazy.Metadata.GetValue("order", 0.0)).ToArray();
      _applicationClosingListeners = applicationClosingListeners.OrderBy(lazy => lazy.Metadata.GetValue("order", 0.0)).ToArray();
      _applicationClosedListeners = applicationClosedListeners.OrderBy(lazy => lazy.Metadata.GetValue("order", 0.0)).ToArray();
      InitializeComponent();
      DataContext = vm;
      Closing += MainWindowClosing;
      Loaded += MainWindowLoaded;
      InputBinding[] lastAdded = null;
      // The previous manager's bindings are removed before the new one's are added, so one
      // manager's shortcuts are live at a time.
      vm.SelectedManagerChanged.Subscribe((ITopLevelManager manager) =>
      {
        if (lastAdded != null)
          lastAdded.ForEach(i => InputBindings.Remove(i));
        if (manager != null)
        {
          lastAdded = manager.InputBindings.ToArray();
          lastAdded.ForEach(i => InputBindings.Add(i));
        }
        else
          lastAdded = null;
      });
      _vm = vm;
    }

    private async void MainWindowLoaded(object sender, RoutedEventArgs e)
    {
      try
      {
        foreach (var listener in _applicationStartupListeners)
        {
          await listener.Value.OnApplicationStartup();
          // Stops early once there is no application or GetCurrentActiveWindow returns null.
          if (Application.Current == null || Application.Current.GetCurrentActiveWindow() == null)
          {
            break;
          }
        }
      }
      catch (OperationCanceledException)
      {
        // A cancelled startup closes the window through the normal closing flow.
        Close();
      }
    }

    private void MainWindowClosing(object sender, CancelEventArgs e)
    {
      try
      {
        _inClosingEvent = true;
        // If all listeners complete without yielding, the flag is set before this returns and the
        // close proceeds; otherwise it is cancelled and Close is called later.
        if (!_ignoreEventAndCloseApp)
          CheckAndCloseApplication();
      }
      finally
      {
        // cancel closing event, wait the listeners to finish.
        e.Cancel = !_ignoreEventAndCloseApp;
        _inClosingEvent = false;
      }
    }

    private async void CheckAndCloseApplication()
    {
      if (_closingApp) return;
      _closingApp = true;
      try
      {
        foreach (var closingListener in _applicationClosingListeners)
        {
          try
          {
            await closingListener.Value.OnApplicationClosing();
          }
          catch (OperationCanceledException)
          {
            // A cancelling closing listener aborts shutdown: the window stays open, closed
            // listeners don't run, and the finally lets a later attempt start over.
            return;
          }
        }

        foreach (var closedListener in _applicationClosedListeners)
        {
          await closedListener.Value.OnApplicationClosed();
        }

        _ignoreEventAndCloseApp = true;
        // Inside the Closing event the current close just proceeds; after an await, Close runs
        // again and now passes straight through.
        if (!_inClosingEvent)
          Close();
      }
      finally
      {
        _closingApp = false;
      }
    }

    private void ManagersTabControl_OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
      switch (e.Key)
      {
        case Key.Tab:
          {
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
            {
              // Handled before the checks, so the key is consumed even with no managers. With
              // nothing selected IndexOf gives -1, and Ctrl+Tab selects index 0.
              e.Handled = true;
              // Wraps around. With 3 managers, Ctrl+Tab from index 2 selects 0, and Ctrl+Shift+Tab
              // from 0, or with no manager selected, selects 2. With no managers nothing changes.
              int currentPosition = _vm.Managers.IndexOf(_vm.SelectedManager);
              int managersCount = _vm.Managers.Count;
              if (managersCount == 0)
                break;
              _vm.SelectedManager = Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) ?
                _vm.Managers[currentPosition <= 0 ? managersCount - 1 : currentPosition - 1] :
                _vm.Managers[currentPosition == managersCount - 1 ? 0 : currentPosition + 1];
            }
          }
          break;
      }
    }
  }
}
