using System.Collections.Generic;
using System.Windows.Input;

namespace Sollavo.IntelliForms.BaseModels.Interfaces
{
    /// <summary>
    /// A manager that the main window shows as a tab.
    /// </summary>
    public interface ITopLevelManager
    {
        /// <summary>
        /// The title offered as the manager displayed by default; null or blank offers none.
        /// </summary>
        string PreferenceTitle { get; }

        /// <summary>
        /// Added to the main window while the manager is selected.
        /// </summary>
        ICollection<InputBinding> InputBindings { get; }
    }
}
