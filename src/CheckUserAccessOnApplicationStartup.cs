/*
 * Acts as a startup listener that holds the launch until the saved-forms folder is reachable, then
 * stops it if the downloads or data folders are not. For the forms folder it loops. Each failed
 * check shows a dialog offering another location or closing. A chosen folder is written to the
 * data-path repository and to both forms-path preferences. Failures that end startup surface as an
 * OperationCanceledException thrown synchronously, not through the returned task, which otherwise
 * completes at once.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Sollavo.IntelliForms.BaseModels.UI;
using Sollavo.IntelliForms.Infrastructure;
using Sollavo.IntelliForms.Infrastructure.Interfaces;
using Sollavo.IntelliForms.Infrastructure.Interfaces.Processors;
using Sollavo.IntelliForms.Infrastructure.Storage;
using Sollavo.IntelliForms.Infrastructure.Settings;
using Sollavo.Metadata;
using Sollavo.UI.Wpf;
using Sollavo.UI.Wpf.UI;

namespace Sollavo.IntelliForms.Shell
{
    /// <summary>
    /// The "order" metadata value -150 sets this listener's place among startup listeners; the
    /// credentials logger uses -100.
    /// </summary>
    [Export(typeof(IApplicationStartupListener))]
    [ExportMetadata("order", -150)]
    public class CheckUserAccessOnApplicationStartup : IApplicationStartupListener
    {
        private readonly IAccessVerifier _accessVerifier;
        private readonly IMessagePresenter _messagePresenter;
        private readonly IDataPathRepository _dataPathRepository;
        private readonly IFolderBrowseDialogPresenter _folderBrowseDialogPresenter;
        private readonly IPreferenceRepository _preferences;

        [ImportingConstructor]
        public CheckUserAccessOnApplicationStartup(IAccessVerifier accessVerifier,
            IMessagePresenter messagePresenter,
            IDataPathRepository dataPathRepository,
            IFolderBrowseDialogPresenter folderBrowseDialogPresenter,
            IPreferenceRepository preferences)
        {
            _accessVerifier = accessVerifier;
            _messagePresenter = messagePresenter;
            _dataPathRepository = dataPathRepository;
            _folderBrowseDialogPresenter = folderBrowseDialogPresenter;
            _preferences = preferences;
        }

        public Task OnApplicationStartup()
        {
            // A folder picked and stored ends the loop without re-checking it. A cancelled folder
            // dialog makes VerifyFormsPath return false, so the unchanged path is checked again
            // and the warning shows again.
            while (!_accessVerifier.VerifyAccessToSavedFormsPath())
            {
                if (VerifyFormsPath())
                {
                    break;
                }
            } 

            // ToList runs the lazy check once, so Any and the loop below share one set of results.
            var restrictedPaths = _accessVerifier.VerifyAccessToDataPaths().ToList();

            if (restrictedPaths.Any())
            {
                // The message is a heading line, an instruction line, then one line per failing
                // path.
                StringBuilder paths = new StringBuilder("MELRILIX® IntelliForms® is not accessible. You might not have permission to access this application.");
                paths.AppendLine();
                paths.AppendLine("Please contact the administrator to find out if you have access permissions to these folders:");

                foreach (string path in restrictedPaths)
                {
                    paths.AppendLine(path);
                }

                _messagePresenter.ShowMessageBox(
                        paths.ToString(),
                        "Open MELRILIX® IntelliForms®",
                        SimpleMessageBox.SimpleMessageBoxButtons.OK,
                        SimpleMessageBox.SimpleMessageBoxIcon.Stop);

                // Throwing after the message stops startup; the caller gets the exception directly
                // from this call.
                throw new OperationCanceledException("The user doesn't have rights to access the application.");
            }
            else return Task.FromResult(0);
        }

        /// <summary>
        /// Returns true only after a new folder is chosen and saved, and false when the folder
        /// dialog yields a null or empty path. Throws when the message is closed or Close is
        /// chosen.
        /// </summary>
        private bool VerifyFormsPath()
        {
            // In WPF, IsDefault maps Enter to this button and IsCancel maps Escape to Close.
            var selectAnotherLocation = new Button
            {
                IsDefault = true,
                Content = "_Select Another Location",
                Tag = "SelectAnotherLocation"
            };
            var closeApp = new Button
            {
                IsCancel = true,
                Content = "_Close",
                Tag = "Close"
            };

            var clickedButton = _messagePresenter.ShowMessageBox("The Data path under Preferences > Forms is not available. Please choose what you want to do next: \n" +
                "1. Close the application until the Data Path location is available. \n" +
                "2. Select an alternate location.", "Open MELRILIX® IntelliForms®", SollavoDialogIcons.Warning, selectAnotherLocation,
                closeApp);

            // A null result or the Close button stops startup instead of opening the folder
            // dialog.
            if (clickedButton == null || clickedButton == closeApp)
                throw new OperationCanceledException("The Data path under Preferences > Forms is not available.");

            string path = _folderBrowseDialogPresenter.ShowDialog("");
            if (path.IsNullOrEmpty())
                return false;

            _dataPathRepository.Store(path);
            // The stored settings are cloned and the copy's DefaultPath edited before SetValue
            // writes it back under the same key.
            var formsPathPreference = _preferences.GetValue<FormsSavedFormsPathSettings>(InfrastructureMetadataKeys.SavedFormsPathKey).Clone();
            formsPathPreference.DefaultPath = path;
            _preferences.SetValue(InfrastructureMetadataKeys.SavedFormsPathKey, formsPathPreference);
            // The selected-forms path is set to the same folder so both preferences point to the
            // new location.
            _preferences.SetValue(InfrastructureMetadataKeys.SelectedFormsPathKey, path);
            return true;
        }
    }
}
