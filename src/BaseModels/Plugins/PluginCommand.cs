using System;
using System.Windows.Input;

namespace Sollavo.IntelliForms.BaseModels.Plugins
{
    /// <summary>
    /// A menu, toolbar or key item that a plug-in hands to its host.
    /// </summary>
    public class PluginCommand : BaseModel
    {
        private ICommand _command;

        public string Caption { get; set; }

        public ICommand Command
        {
            get { return _command; }
            set
            {
                _command = value;
                OnPropertyChanged("Command");
            }
        }

        public object CommandParameter { get; set; }

        /// <summary>
        /// The shortcut shown beside the caption.
        /// </summary>
        public string InputGesture { get; set; }

        public KeyGesture ShortcutKey { get; set; }

        public string ToolTip { get; set; }

        /// <summary>
        /// The pack address of the toolbar image.
        /// </summary>
        public Uri ImageUri { get; private set; }

        public void SetImageFromPackUri(string path)
        {
            ImageUri = new Uri("pack://application:,,," + path, UriKind.Absolute);
        }
    }
}
