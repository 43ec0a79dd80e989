using System;

namespace Sollavo.IntelliForms.Infrastructure.Interfaces
{
    /// <summary>
    /// An editor of its own for one preference in the preferences dialog.
    /// </summary>
    public interface ICustomPreferenceEditor
    {
        bool IsValid();

        void GiveFocus();

        /// <summary>
        /// Shows the value; the editor hands a new value to updateValue.
        /// </summary>
        void ValueChanged(object value, Action<object> updateValue);
    }
}
