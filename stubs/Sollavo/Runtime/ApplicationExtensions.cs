// Replaces the WPF application helpers of the maker's shared library (Sollavo.Runtime.Windows),
// which no registry serves.
using System.Linq;
using System.Windows;

namespace Sollavo.Runtime.Windows
{
    public static class ApplicationExtensions
    {
        /// <summary>
        /// The active window, else the main window while it is still shown, else null.
        /// </summary>
        public static Window GetCurrentActiveWindow(this Application application)
        {
            var active = application.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
            if (active != null)
                return active;

            var main = application.MainWindow;
            return main != null && main.IsVisible ? main : null;
        }
    }
}
