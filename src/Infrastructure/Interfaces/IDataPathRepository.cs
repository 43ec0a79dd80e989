using System.Collections.Generic;
using System.ComponentModel;

namespace Sollavo.IntelliForms.Infrastructure.Interfaces
{
    /// <summary>
    /// The saved data locations; PropertyChanged("Items") follows each new one.
    /// </summary>
    public interface IDataPathRepository : INotifyPropertyChanged
    {
        IEnumerable<string> Items { get; }

        void Store(string path);
    }
}
