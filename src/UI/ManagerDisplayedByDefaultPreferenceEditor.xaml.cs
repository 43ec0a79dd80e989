/*
 * Preference editor that lists a radio button for each imported manager with a non-blank
 * PreferenceTitle and checks the one equal to the current value. Checking a button passes its
 * title to the update action stored in its Tag. The _ignoreUpdate flag stops the echo of that
 * update from rebuilding the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Sollavo.IntelliForms.BaseModels.Interfaces;
using Sollavo.IntelliForms.Infrastructure.Interfaces;

namespace Sollavo.IntelliForms.Shell.UI
{    

    /// <summary>
    /// Interaction logic for ManagerDisplayedByDefaultPreferenceEditor.xaml
    /// </summary>
    public partial class ManagerDisplayedByDefaultPreferenceEditor : UserControl, ICustomPreferenceEditor
    {
        private readonly IEnumerable<ITopLevelManager> _managers;

        /// <summary>
        /// Blocks updates while the user clicks around selecting items
        /// </summary>
        private bool _ignoreUpdate;

        [ImportingConstructor]
        public ManagerDisplayedByDefaultPreferenceEditor([ImportMany]IEnumerable<ITopLevelManager> managers)
        {            
            _managers = managers;
            InitializeComponent();
        }

        public bool IsValid()
        {
            return true;
        }

        public void GiveFocus()
        {            
        }

        public void ValueChanged(object value, Action<object> updateValue)
        {
            // Skips the ValueChanged call caused by this editor's own update, so the clicked
            // button is not torn down mid-event.
            if (_ignoreUpdate)
                return;

            // Handlers are detached before clearing, so discarded buttons cannot invoke an old
            // update action.
            ManagerList.Items.OfType<RadioButton>().ForEach(r=>r.Checked -= ButtonOnChecked);
            ManagerList.Items.Clear();
            _managers.Select(m => m.PreferenceTitle).ForEach(s =>
            {
                if (s.IsNullOrWhiteSpace())
                    return;

                // IsChecked uses value.Equals, so only a value equal to the title string checks
                // the button.
                var button = new RadioButton
                {
                    Content = s,
                    IsChecked = value.Equals(s),
                    Tag = updateValue,  // hijack the tag to carry the update action
                };

                button.Checked += ButtonOnChecked;
                ManagerList.Items.Add(button);
            });
        }

        private void ButtonOnChecked(object sender, RoutedEventArgs routedEventArgs)
        {
            var button = sender as RadioButton;
            var action = button?.Tag as Action<object>;
            if (action == null)
                return;

            try
            {
                // The flag is reset in finally, so an exception from the action does not leave the
                // editor ignoring all later updates.
                _ignoreUpdate = true;
                action(button.Content);
            }
            finally
            {
                _ignoreUpdate = false;
            }
        }
    }
}
