using Sollavo.IntelliForms.Infrastructure.Interfaces;

namespace Sollavo.IntelliForms.Preferences
{
    /// <summary>
    /// Brings stored preferences up to date; a module exports one for each change of its keys.
    /// </summary>
    public interface IPreferenceUpdater
    {
        /// <summary>
        /// Called once by the repository, after the stored preferences are read.
        /// </summary>
        void Update(IPreferenceRepository preferences);
    }
}
