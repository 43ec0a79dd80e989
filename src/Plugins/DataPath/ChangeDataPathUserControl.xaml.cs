/*
 * Code-behind for the data path control, which sets the preferences link's parameter and keeps the
 * path combo box off index 0 and off CD-ROM paths.
 */
using System;
using System.Windows.Controls;
using Sollavo.IntelliForms.Infrastructure.Interfaces;

namespace Sollavo.IntelliForms.Shell.Plugins.DataPath
{
    /// <summary>
    /// Interaction logic for ChangeDataPathUserControl.xaml
    /// </summary>
    public partial class ChangeDataPathUserControl : UserControl
    {
        

        private readonly Lazy<IPathAccessVerifier> _pathAccessVerifier;

        public ChangeDataPathUserControl(string source, Lazy<IPathAccessVerifier> pathAccessVerifier)
        {
            _pathAccessVerifier = pathAccessVerifier;
            InitializeComponent();
            // source arrives from DataPathPlugin as "<contract>.Data Path Link".
            OpenPreferencesHyperlink.CommandParameter = source;
        }

        private void PathSelectorOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selector = sender as ComboBox;

            if (selector == null)
                return;

            var isCdRom = _pathAccessVerifier.Value.IsCdRom(selector.SelectedItem as string);
            // Example: picking a CD-ROM path or item 0 moves the selection to item 1, which raises
            // this handler again for that item.
            if (selector.SelectedIndex == 0 || isCdRom)
            {
                selector.SelectedIndex = 1;
            }
        }
    }
}
