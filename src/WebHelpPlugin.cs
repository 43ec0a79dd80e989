/*
 * Gives each top-level manager screen it is exported to Support menu entries and toolbar buttons
 * for help and web pages. The blank-forms screen also gets an F3 Instructions binding. The static
 * constructor hooks help logging and the offline message into WebHelp. Each help entry runs
 * ApplicationCommands.Help with a parameter of the form "target;Menu.Title" or
 * "target;Toolbar.Title". The log action splits that parameter back apart. The plugin returns an
 * empty disposable, so nothing it adds is removed later.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Input;
using Prism.Commands;
using Sollavo.Core.Diagnostics.Metrics.EventMetrics;
using Sollavo.IntelliForms.BaseModels.Extensions;
using Sollavo.IntelliForms.BaseModels.Interfaces;
using Sollavo.IntelliForms.BaseModels.Plugins;
using Sollavo.IntelliForms.BlankForms;
using Sollavo.UI.Wpf;
using Sollavo.UI.Wpf.UI;



namespace Sollavo.IntelliForms.Shell
{
    [Export("ClientFormsManager", typeof(IPlugin))]
    [Export("BlankFormsManager", typeof(IPlugin))]
    [Export("TaxManager", typeof(IPlugin))]
    [Export("ProfilesManager", typeof(IPlugin))]
    public class WebHelpPlugin : IPlugin
    {
        static WebHelpPlugin()
        {
            // The keyword is passed by ref, so cutting it at the first semicolon changes what
            // WebHelp goes on to use. Example: "abc;Menu.X" gives loc 3, title "Menu.X", keyword
            // "abc" and a metric named "Help abc".
            WebHelp.LogHelpAction = (DependencyObject sender, ref string keyword) =>
            {
                int loc = keyword.IndexOf(';');
                IDisposable metric;
                // loc > 0 excludes both a missing semicolon (-1) and a leading one (0); such
                // keywords stay unchanged and record nothing.
                if (loc > 0)
                {
                    var title = keyword.Substring(loc + 1);
                    keyword = keyword.Substring(0, loc);
                    metric = new MenuUsageMetric("Help " + keyword, title);
                }
                else
                {
                    metric = Disposable.Empty;
                }
                return metric;
            };

            // When help needs the internet and none is available, an information dialog is shown
            // over the main window.
            WebHelp.InternetNotAvailableAction = () =>
            {
                SimpleMessage.ShowDialog(Application.Current.MainWindow, "Internet Connection Not Available",
                    "Program Help requires an internet connection.  Please try again.",
                    SollavoDialogIcons.Information, MessageBoxButton.OK);
            };
        }

        public IDisposable Initialize(IPluginHost host)
        {
            // Hosts that are not top-level manager view models get no items.
            var model = host as ITopLevelManagerViewModel;
            if (model == null) return Disposable.Empty;
            // Both helpers append the screen title after a semicolon, e.g. target K on a screen
            // titled T gives "K;Menu.T" or "K;Toolbar.T".
            Func<string, string> tag = uri => "{0};Menu.{1}".FormatWith(uri, model.Title);
            Func<string, string> toolbarTag = uri => "{0};Toolbar.{1}".FormatWith(uri, model.Title);

            // A captionless command at order 1.0 is added at the App group path before its items.
            // The Release (2.0) and Web (3.0) groups follow the same pattern.
            host.AddMenuItem(new PluginCommand(), 1.0, new[] { "TopMenu", "_Support", "App" });
            // The F1 gesture text is shown, and the parameter carries the screen's own help
            // keyword.
            host.AddMenuItem(new PluginCommand
            {
                Caption = "Program _Help",
                InputGesture = Key.F1.ToString(),
                Command = ApplicationCommands.Help,
                CommandParameter = tag(model.HelpKeyword)
            }, 4.0, "TopMenu", "_Support", "App", "Program _Help");

            // Only the blank-forms screen gets Instructions: a menu item and a separate F3 key
            // binding, both bound to its OpenInstructionsCommand. The key binding passes
            // "Keyboard" as its parameter.
            var blankFormsModel = model as BlankFormsManagerViewModel;
            if (blankFormsModel != null)
            {
                host.AddMenuItem(
                    new PluginCommand() { Caption = "_Instructions", InputGesture = Key.F3.ToString() }
                        .BindCommand(blankFormsModel, m => m.OpenInstructionsCommand), 5.0,
                    "TopMenu", "_Support", "App", "_Instructions");
                host.AddKeyBinding(
                    new PluginCommand() { CommandParameter = "Keyboard", ShortcutKey = new KeyGesture(Key.F3) }
                        .BindCommand(blankFormsModel, m => m.OpenInstructionsCommand));
            }

            host.AddMenuItem(new PluginCommand(), 2.0, new[] { "TopMenu", "_Support", "Release" });
            host.AddMenuItem(new PluginCommand
            {
                Caption = "Form _Release Schedule",
                Command = ApplicationCommands.Help,
                CommandParameter = tag("https://forms.vendor.example/download/formdevelopmentstatus.aspx?brand=melrilix")
            }, 6.0, "TopMenu", "_Support", "Release", "Form _Release Schedule");

            host.AddMenuItem(new PluginCommand(), 3.0, new[] { "TopMenu", "_Support", "Web" });
            host.AddMenuItem(new PluginCommand
            {
                Caption = "MELRILIX® _Support",
                Command = ApplicationCommands.Help,
                CommandParameter = tag("https://support.vendor.example")
            }, 7.0, "TopMenu", "_Support", "Web", "MELRILIX® _Support");
            host.AddMenuItem(new PluginCommand
            {
                Caption = "Contact _Us...",
                Command = ApplicationCommands.Help,
                CommandParameter = tag("Contact Us")
            }, 8.0, "TopMenu", "_Support", "Web", "Contact _Us...");
            // The Web Sites entry has no command, and its path is the parent of the PDF entry's
            // path, which uses order 9.3.
            host.AddMenuItem(new PluginCommand
            {
                Caption = "_Web Sites",
                Command = null
            }, 9.0, "TopMenu", "_Support", "Web", "_Web Sites");
            host.AddMenuItem(new PluginCommand
            {
                Caption = "Current and Archive _PDFs",
                Command = ApplicationCommands.Help,
                CommandParameter = tag("https://forms.vendor.example/download/OnlineLibrary.aspx?brand=melrilix"),
            }, 9.3, "TopMenu", "_Support", "Web", "_Web Sites", "Current and Archive _PDFs");

            // Any other contract name leaves the Help button at position 0.
            int position = 0;

            // The contract name picks the Help button's slot. Blank forms adds Library at 9 and
            // Release Date at 10, then Help at 11. Client forms uses 13, profiles 6 and tax 11.
            switch (host.ContractName)
            {
                case "BlankFormsManager":
                    var library = new PluginCommand()
                    {
                        Caption = "Library",
                        Command = ApplicationCommands.Help,
                        CommandParameter = toolbarTag("https://forms.vendor.example/download/OnlineLibrary.aspx?brand=melrilix"),
                        ToolTip = "Open Library"
                    };
                    library.SetImageFromPackUri("/Sollavo.IntelliForms.BaseModels;component/Images/Library.png");
                    host.AddToolbarItem(library, 9, "default", "app", "Open Library");
                    
                    var releaseDate = new PluginCommand()
                    {
                        Caption = "Release Date",
                        Command = ApplicationCommands.Help,
                        CommandParameter = toolbarTag("https://forms.vendor.example/download/formdevelopmentstatus.aspx?brand=melrilix"),
                        ToolTip = "Forms Release Schedule"
                    };
                    releaseDate.SetImageFromPackUri("/Sollavo.IntelliForms.BaseModels;component/Images/Calendar.png");
                    host.AddToolbarItem(releaseDate, 10, "default", "app", "Forms Release Schedule");
                    
                    position = 11;
                    break;
                case "ClientFormsManager": position = 13; break;
                case "ProfilesManager": position = 6; break;
                case "TaxManager": position = 11; break;
            }

            // The tooltip uses the screen title, e.g. "Show T Help" for title T.
            var help = new PluginCommand
            {
                Caption = "Help",
                Command = ApplicationCommands.Help,
                CommandParameter = toolbarTag(model.HelpKeyword),
                ToolTip = "Show {0} Help".FormatWith(model.Title)
            };
            help.SetImageFromPackUri("/Sollavo.IntelliForms.BaseModels;component/Images/Help.png");
            host.AddToolbarItem(help, position, "default", "app", "Help");

            // The returned disposable is empty, so disposing it undoes none of the items added
            // above.
            return Disposable.Empty;
        }
    }
}
