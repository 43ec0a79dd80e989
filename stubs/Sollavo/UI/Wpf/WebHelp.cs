// Replaces the web help of the maker's WPF library (Sollavo.UI.Wpf), which no registry serves:
// ApplicationCommands.Help opens its parameter, an address in the browser and any other keyword
// as a topic of the support site.
using System;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Input;

namespace Sollavo.UI.Wpf
{
    public static class WebHelp
    {
        public delegate IDisposable LogHelpDelegate(DependencyObject sender, ref string keyword);

        private const string TopicAddress = "https://support.vendor.example/help?topic=";

        public static LogHelpDelegate LogHelpAction { get; set; }

        public static Action InternetNotAvailableAction { get; set; }

        static WebHelp()
        {
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(ApplicationCommands.Help, OnHelpExecuted));
        }

        private static void OnHelpExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var keyword = e.Parameter as string;
            if (keyword.IsNullOrWhiteSpace())
                return;

            e.Handled = true;
            // The metric is sent once the help has been opened.
            using (LogHelpAction?.Invoke(sender as DependencyObject, ref keyword))
            {
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    InternetNotAvailableAction?.Invoke();
                    return;
                }

                var isAddress = Uri.IsWellFormedUriString(keyword, UriKind.Absolute);
                Process.Start(isAddress ? keyword : TopicAddress + Uri.EscapeDataString(keyword));
            }
        }
    }
}
