// Replaces the dialogs of the maker's WPF library (Sollavo.UI.Wpf, Sollavo.UI.Wpf.UI), which no
// registry serves: plain WPF message boxes.
using System.Windows;

namespace Sollavo.UI.Wpf
{
    public enum SollavoDialogIcons
    {
        None,
        Information,
        Question,
        Warning,
        Error
    }

    public static class SimpleMessage
    {
        public static MessageBoxResult ShowDialog(Window owner, string title, string message, SollavoDialogIcons icon, MessageBoxButton buttons)
        {
            return owner == null
                ? MessageBox.Show(message, title, buttons, ToImage(icon))
                : MessageBox.Show(owner, message, title, buttons, ToImage(icon));
        }

        public static MessageBoxImage ToImage(SollavoDialogIcons icon)
        {
            switch (icon)
            {
                case SollavoDialogIcons.Information: return MessageBoxImage.Information;
                case SollavoDialogIcons.Question: return MessageBoxImage.Question;
                case SollavoDialogIcons.Warning: return MessageBoxImage.Warning;
                case SollavoDialogIcons.Error: return MessageBoxImage.Error;
                default: return MessageBoxImage.None;
            }
        }
    }
}

namespace Sollavo.UI.Wpf.UI
{
    public static class SimpleMessageBox
    {
        public enum SimpleMessageBoxButtons
        {
            OK,
            OKCancel,
            YesNo,
            YesNoCancel
        }

        public enum SimpleMessageBoxIcon
        {
            None,
            Information,
            Question,
            Warning,
            Stop
        }
    }
}
