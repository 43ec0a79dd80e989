using System.Windows.Controls;
using Sollavo.UI.Wpf;
using Sollavo.UI.Wpf.UI;

namespace Sollavo.IntelliForms.BaseModels.UI
{
    public interface IMessagePresenter
    {
        void ShowMessageBox(string message, string caption, SimpleMessageBox.SimpleMessageBoxButtons buttons,
            SimpleMessageBox.SimpleMessageBoxIcon icon);

        /// <summary>
        /// Shows the buttons under the message and returns the one clicked, or null when the
        /// dialog is cancelled: its IsCancel button, Esc or the close box.
        /// </summary>
        Button ShowMessageBox(string message, string caption, SollavoDialogIcons icon, params Button[] buttons);
    }
}
