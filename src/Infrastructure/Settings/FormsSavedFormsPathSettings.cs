/*
 * Holds the saved data location paths and the default path. Clone gives a copy with its own list,
 * so changing the copy leaves the original alone.
 */
using System.Collections.Generic;

namespace Sollavo.IntelliForms.Infrastructure.Settings
{
    /// <summary>
    /// The saved data locations and the default one.
    /// </summary>
    public class FormsSavedFormsPathSettings
    {
        public FormsSavedFormsPathSettings(IEnumerable<string> paths, string defaultPath)
        {
            Paths = new List<string>(paths);
            DefaultPath = defaultPath;
        }

        public List<string> Paths { get; }

        public string DefaultPath { get; set; }

        public FormsSavedFormsPathSettings Clone()
        {
            return new FormsSavedFormsPathSettings(Paths, DefaultPath);
        }
    }
}
