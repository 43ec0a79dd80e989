/*
 * Base for models that notify bindings of changes: subclasses call OnPropertyChanged with a
 * property name to raise PropertyChanged.
 */
using System.ComponentModel;

namespace Sollavo.IntelliForms.BaseModels
{
    public abstract class BaseModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
