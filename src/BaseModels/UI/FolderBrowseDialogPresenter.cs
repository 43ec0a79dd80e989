/*
 * Lets the user pick a folder with the Windows Forms folder browser, starting at a given path,
 * with new folders allowed.
 */
using System.ComponentModel.Composition;
using Sollavo.IntelliForms.Infrastructure.Interfaces;
using WinForms = System.Windows.Forms;

namespace Sollavo.IntelliForms.BaseModels.UI
{
    [Export(typeof(IFolderBrowseDialogPresenter))]
    public class FolderBrowseDialogPresenter : IFolderBrowseDialogPresenter
    {
        public string ShowDialog(string initialPath)
        {
            using (var dialog = new WinForms.FolderBrowserDialog { SelectedPath = initialPath, ShowNewFolderButton = true })
            {
                // Any result other than OK, such as Cancel, yields null.
                return dialog.ShowDialog() == WinForms.DialogResult.OK ? dialog.SelectedPath : null;
            }
        }
    }
}
