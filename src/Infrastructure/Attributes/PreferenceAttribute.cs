using System;

namespace Sollavo.IntelliForms.Infrastructure.Attributes
{
    /// <summary>
    /// Places a preference key in the preferences dialog, optionally with its own editor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class PreferenceAttribute : Attribute
    {
        public string Group { get; set; }

        public string SubGroup { get; set; }

        public Type CustomEditorType { get; set; }

        public int Rank { get; set; }
    }
}
