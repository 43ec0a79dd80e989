/*
 * Items reads the preference on each access. Store copies the setting, appends a path not yet
 * present, and writes the copy back through the preference repository.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Sollavo.IntelliForms.BaseModels;
using Sollavo.IntelliForms.Infrastructure.Interfaces;

namespace Sollavo.IntelliForms.Infrastructure.Storage
{
    /// <summary>
    /// The data locations saved in SavedFormsPathKey.
    /// </summary>
    [Export(typeof(IDataPathRepository))]
    public class DataPathRepository : BaseModel, IDataPathRepository
    {
        private readonly IPreferenceRepository _preferences;

        [ImportingConstructor]
        public DataPathRepository(IPreferenceRepository preferences)
        {
            _preferences = preferences;
        }

        public IEnumerable<string> Items
        {
            get { return _preferences.GetValue(InfrastructureMetadataKeys.SavedFormsPathKey).Paths; }
        }

        public void Store(string path)
        {
            // Without the clone, adding would change the object GetValue returned, which may be
            // the key's shared default.
            var settings = _preferences.GetValue(InfrastructureMetadataKeys.SavedFormsPathKey).Clone();
            // Paths differing only in case, such as C:\Data and c:\data, count as one and are not
            // stored twice.
            if (settings.Paths.Contains(path, StringComparer.OrdinalIgnoreCase))
                return;

            settings.Paths.Add(path);
            _preferences.SetValue(InfrastructureMetadataKeys.SavedFormsPathKey, settings);
            OnPropertyChanged("Items");
        }
    }
}
