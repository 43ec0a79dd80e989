// Replaces the dialogs of the maker's WPF library (Sollavo.UI.Wpf, Sollavo.UI.Wpf.UI), which no
// registry serves: plain WPF message boxes.
using System.Windows;

namespace Sollavo.UI.Wpf
{
    public enum SollavoDialogIcons
    {
        Information,
        Warning
    }

    public static class SimpleMessage
    {
        public static MessageBoxResult ShowDialog(Window owner, string title, string message, SollavoDialogIcons icon, MessageBoxButton buttons)
        {
            return owner == null
                ? MessageBox.Show(message, title, buttons, ToImage(icon))
                : MessageBox.Show(owner, message, title, buttons, ToImage(icon));
        }

        private static MessageBoxImage ToImage(SollavoDialogIcons icon)
        {
            return icon == SollavoDialogIcons.Information ? MessageBoxImage.Information : MessageBoxImage.Warning;
        }
    }
}

namespace Sollavo.UI.Wpf.UI
{
    public static class SimpleMessageBox
    {
        // Named as the WPF MessageBox values they stand for.
        public enum SimpleMessageBoxButtons
        {
            OK
        }

        public enum SimpleMessageBoxIcon
        {
            Stop
        }
    }
}
