// Stand-in for the product's preferences dialog module: the item handler that would open the
// dialog shows which tab the preference item asks for.
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Windows;
using Sollavo.IntelliForms.Infrastructure.Interfaces;
using Sollavo.IntelliForms.Infrastructure.Preferences;

namespace Sollavo.IntelliForms.Preferences.Dialog
{
    [Export(typeof(IItemHandler))]
    public class PreferencesItemHandler : IItemHandler
    {
        public Task OpenAsync(object item)
        {
            var preferenceItem = item as PreferenceItem;
            if (preferenceItem != null)
                MessageBox.Show("Preferences > " + preferenceItem.SelectedTabName, "Preferences");
            return Task.FromResult(0);
        }
    }
}
