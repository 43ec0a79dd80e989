namespace Sollavo.IntelliForms.Infrastructure.Interfaces
{
    public interface IFolderBrowseDialogPresenter
    {
        /// <summary>
        /// The chosen folder, or null when the dialog is cancelled.
        /// </summary>
        string ShowDialog(string initialPath);
    }
}
