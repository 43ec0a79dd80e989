namespace Sollavo.IntelliForms.Infrastructure.Interfaces
{
    public interface IDataLocationDialogPresenter
    {
        /// <summary>
        /// Tells that a CD-ROM cannot be a data location.
        /// </summary>
        void ShowInvalidDialog();

        /// <summary>
        /// Tells that the data location cannot be reached or written.
        /// </summary>
        void ShowUnavailableDialog();
    }
}
