/*
 * Main window view model that holds the top-level managers and the one currently selected. The
 * managers come from MEF imports, sorted by Rank and built on the first read of Managers. That
 * first read also selects the default manager named in preferences. A change of selection raises
 * PropertyChanged and pushes the new manager to SelectedManagerChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Sollavo.IntelliForms.BaseModels;
using Sollavo.IntelliForms.BaseModels.Interfaces;
using Sollavo.IntelliForms.Infrastructure.Interfaces;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Subjects;

namespace Sollavo.IntelliForms.Shell
{
    [Export(typeof(MainWindowViewModel))]
    [Export(typeof(ITopLevelRegionManager))]
    public class MainWindowViewModel : BaseModel, ITopLevelRegionManager
    {
        [ImportingConstructor]
        public MainWindowViewModel([ImportMany] IEnumerable<Lazy<ITopLevelManager, IRank>> managers, Lazy<IPreferenceRepository> preferences)
        {
            _mefManagers = managers;
            _preferences = preferences;
            _selectedManagerChanged = new Subject<ITopLevelManager>();
        }

        private readonly Subject<ITopLevelManager> _selectedManagerChanged;
        private readonly IEnumerable<Lazy<ITopLevelManager, IRank>> _mefManagers;
        private readonly Lazy<IPreferenceRepository> _preferences;

        private ITopLevelManager _selectedManager;
        public ITopLevelManager SelectedManager
        {
            get { return _selectedManager; }
            set
            {
                // Reference equality stops reassignment of the same manager from raising
                // notifications or emitting again.
                if (ReferenceEquals(_selectedManager, value))
                    return;

                _selectedManager = value;
                OnPropertyChanged("SelectedManager");
                // The Subject emits synchronously and does not replay, so subscribers added later
                // miss earlier selections.
                _selectedManagerChanged.OnNext(_selectedManager);
            }
        }

        public IObservable<ITopLevelManager> SelectedManagerChanged
        {
            get
            {
                return _selectedManagerChanged;
            }
        }

        IEnumerable<ITopLevelManager> ITopLevelRegionManager.Managers
        {
            get { return Managers; }
        }

        private ObservableCollection<ITopLevelManager> _managers;
        public ObservableCollection<ITopLevelManager> Managers
        {
            get
            {
                if (_managers == null)
                {
                    // Reading Value here creates every imported manager, in ascending Rank; for
                    // example, 1 comes before 2.5.
                    _managers = new ObservableCollection<ITopLevelManager>(_mefManagers.OrderBy(i => i.Metadata.Rank).Select(m => m.Value));
                    // _managers is already set, so the Managers reads inside SelectDefaultManager
                    // do not rebuild or recurse.
                    SelectDefaultManager();
                }
                return _managers;
            }
        }

        public void AddManager(ITopLevelManager manager)
        {
            // Duplicates are ignored.
            if (Managers.Contains(manager))
                return;

            Managers.Add(manager);
        }

        public bool RemoveManager(ITopLevelManager manager)
        {
            return Managers.Remove(manager);
        }


        public void SelectDefaultManager()
        {
            // Falls back to the first manager when no PreferenceTitle matches the stored name. The
            // result is null only when the list is empty.
            SelectedManager = Managers.FirstOrDefault(m => m.PreferenceTitle == _preferences.Value.GetValue<string>(ShellMetadataKeys.ManagerDisplayedByDefault)) ?? Managers.FirstOrDefault();
        }        

        public string Title
        {
            get { return "MELRILIX® IntelliForms®"; }
        }
    }

    public interface IRank
    {
        double Rank { get; }
    }

}
