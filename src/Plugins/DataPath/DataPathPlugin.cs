/*
 * Plugin, exported under three manager contracts, that lets the user choose the forms data path.
 * The selected path lives in preferences under SelectedFormsPathKey. The plugin mirrors it in
 * _selectedDataPath and refreshes that copy whenever the key changes elsewhere. Writes go through
 * SelectedDataPath, which rejects CD-ROM paths and paths the verifier throws on. Initialize adds
 * ChangeDataPathUserControl and contract-specific menu items to the host. The browse command keeps
 * reopening the folder dialog until a valid path is chosen or the dialog is cancelled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Reactive.Disposables;
using System.Windows.Input;
using Prism.Commands;
using Sollavo.IntelliForms.BaseModels;
using Sollavo.IntelliForms.BaseModels.Interfaces;
using Sollavo.IntelliForms.BaseModels.Plugins;
using Sollavo.IntelliForms.Infrastructure;
using Sollavo.IntelliForms.Infrastructure.Interfaces;
using Sollavo.IntelliForms.Infrastructure.Preferences;
using Sollavo.IntelliForms.Infrastructure.Storage;
using System.Reactive.Linq;
using System.IO;

namespace Sollavo.IntelliForms.Shell.Plugins.DataPath
{
    [Export("ProfilesManager", typeof(IPlugin))]
    [Export("ClientFormsManager", typeof(IPlugin))]
    [Export("TaxManager", typeof(IPlugin))]
    public class DataPathPlugin : BaseModel, IPlugin
    {
        private readonly IDataPathRepository _dataPathRepository;
        private readonly IPreferenceRepository _preferences;
        private readonly Lazy<IDataLocationDialogPresenter> _dataLocationDialogPresenter;
        private readonly Lazy<IFolderBrowseDialogPresenter> _folderBrowseDialogPresenter;
        private readonly Lazy<IItemHandler> _itemHandler;
        private readonly Lazy<IPathAccessVerifier> _pathAccessVerifier;
        private string _selectedDataPath;

        [ImportingConstructor]
        public DataPathPlugin(IDataPathRepository dataPathRepository, IPreferenceRepository preferences, Lazy<IDataLocationDialogPresenter> dataLocationDialogPresenter, Lazy<IFolderBrowseDialogPresenter> folderBrowseDialogPresenter, Lazy<IItemHandler> itemHandler, Lazy<IPathAccessVerifier> pathAccessVerifier)
        {
            _dataPathRepository = dataPathRepository;
            _preferences = preferences;
            _dataLocationDialogPresenter = dataLocationDialogPresenter;
            _folderBrowseDialogPresenter = folderBrowseDialogPresenter;
            _itemHandler = itemHandler;
            _pathAccessVerifier = pathAccessVerifier;
            // Changes to the repository's Items are re-raised as DataPaths for bindings.
            _dataPathRepository.PropertyChanged += DataPathsChangedHandler;
            _selectedDataPath = preferences.GetValue<string>(InfrastructureMetadataKeys.SelectedFormsPathKey);
            BrowseToDataCommand = new DelegateCommand<object>(HandleBrowseToDataCommand);
            OpenPreferencesCommand = new DelegateCommand<string>(OpenPreferencesExecute);

            // Keeps the cached path in step when other code, such as the admin configuration,
            // writes the key.
            _preferences.OnChanged.Where(key => key == InfrastructureMetadataKeys.SelectedFormsPathKey)
                .Subscribe(key =>
                {
                    _selectedDataPath = _preferences.GetValue<string>(InfrastructureMetadataKeys.SelectedFormsPathKey);
                    OnPropertyChanged("SelectedDataPath");
                });
        }

        public IDisposable Initialize(IPluginHost host)
        {
            // The source string, for example "TaxManager.Data Path Link", reaches
            // OpenPreferencesCommand through the control's link.
            var content = new ChangeDataPathUserControl(host.ContractName + ".Data Path Link", _pathAccessVerifier){DataContext = this};

            host.AddUiElement("LeftPlugins", content);

            // A contract not listed here gets only the control and no menu item.
            switch (host.ContractName)
            {
                case "ProfilesManager":
            host.AddMenuItem(new PluginCommand {Caption = "Ch_ange Data Location", Command = BrowseToDataCommand, CommandParameter = "Menu"},
                5.1, new[] { "TopMenu", "_Profiles", "Data", "_Change Data Location" });
                    break;
                case "ClientFormsManager":
                    host.AddMenuItem(new PluginCommand { Caption = "Ch_ange Data Location", Command = BrowseToDataCommand, CommandParameter = "Menu" },
                8.2, new[] { "TopMenu", "_Clients", "Data", "_Change Data Location" });
                    break;
                case "TaxManager":
                    host.AddMenuItem(new PluginCommand(), 1.7, new[] { "TopMenu", "_Client", "Data" });
                    host.AddMenuItem(new PluginCommand { Caption = "Ch_ange Data Location", Command = BrowseToDataCommand, CommandParameter = "Menu" },
                1, new[] { "TopMenu", "_Client", "Data", "Ch_ange Data Location" });
                    break;
            }

            // Nothing is registered for removal, so disposing the result does nothing.
            return Disposable.Empty;
        }

        private void OpenPreferencesExecute(string source)
        {
            // Opens preferences on the Forms tab, carrying the source through.
            _itemHandler.Value.OpenAsync(new PreferenceItem { Source = source, SelectedTabName = "Forms" });
        }

        /// <summary>
        /// Also exported on its own as ChangeDataPathCommand so other parts can invoke the browse
        /// flow.
        /// </summary>
        [Export("ChangeDataPathCommand", typeof(ICommand))]
        public DelegateCommand<object> BrowseToDataCommand { get; private set; }

        public DelegateCommand<string> OpenPreferencesCommand { get; private set; }

        private void DataPathsChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "Items")
                OnPropertyChanged("DataPaths");
        }

        public IEnumerable<string> DataPaths
        {
            get { return _dataPathRepository.Items; }
        }

        public string SelectedDataPath
        {
            get { return _selectedDataPath; }
            set
            {
                // Repeats, null and any value containing "Hyperlink" are ignored without a dialog.
                if (Equals(_selectedDataPath, value) || value == null || value.Contains("Hyperlink"))
                    return;

                if (!PathValid(value))
                    return;

                _selectedDataPath = value;
                // Setting the preference fires OnChanged, whose handler re-reads the same value
                // and raises SelectedDataPath a second time.
                _preferences.SetValue(InfrastructureMetadataKeys.SelectedFormsPathKey, value);
                _dataPathRepository.Store(_selectedDataPath);
                OnPropertyChanged("SelectedDataPath");
            }
        }

        private bool PathValid(string path)
        {
            // The CD-ROM check runs first and shows its own dialog. Any exception from Verify
            // counts as unavailable.
            if (_pathAccessVerifier.Value.IsCdRom(path))
            {
                _dataLocationDialogPresenter.Value.ShowInvalidDialog();
                return false;
            }

            try
            {
                _pathAccessVerifier.Value.Verify(path);
            }
            catch
            {
                _dataLocationDialogPresenter.Value.ShowUnavailableDialog();
                return false;
            }

            return true;
        }

        private void HandleBrowseToDataCommand(object unused)
        {
            var currentPath = SelectedDataPath;
            do
            {
                // Each retry opens the dialog at the previously rejected path.
                currentPath = _folderBrowseDialogPresenter.Value.ShowDialog(currentPath);

                // user canceled browse dialog
                if (currentPath.IsNullOrEmpty())
                    return;

            } while (!PathValid(currentPath));

            // If the chosen path equals the current one, the setter below returns early, so this
            // call is the only Store.
            _dataPathRepository.Store(currentPath);

            // Uses value
            SelectedDataPath = currentPath;
        }
    }
}
