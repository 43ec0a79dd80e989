/*
 * Shows two warnings about a rejected data location. Each is a modal dialog titled Data Location,
 * with one OK button, owned by the application's active window.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Sollavo.IntelliForms.Infrastructure.Interfaces;
using Sollavo.Runtime.Windows;
using Sollavo.UI.Wpf;

namespace Sollavo.IntelliForms.BaseModels.UI
{
    [Export(typeof(IDataLocationDialogPresenter))]
    public class DataLocationDialogPresenter : IDataLocationDialogPresenter
    {
        private const string Title = "Data Location";

        public void ShowInvalidDialog()
        {
            // The null-conditional passes a null owner when there is no current WPF application.
            SimpleMessage.ShowDialog(Application.Current?.GetCurrentActiveWindow(), Title,
                "A CD-ROM drive cannot be used as a data location. Please choose another folder.",
                SollavoDialogIcons.Warning, MessageBoxButton.OK);
        }

        public void ShowUnavailableDialog()
        {
            SimpleMessage.ShowDialog(Application.Current?.GetCurrentActiveWindow(), Title,
                "The selected data location is not available, or you do not have permission to write to it. Please choose another folder.",
                SollavoDialogIcons.Warning, MessageBoxButton.OK);
        }
    }
}
