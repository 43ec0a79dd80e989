using System;
using Sollavo.IntelliForms.BaseModels.Interfaces;

namespace Sollavo.IntelliForms.BaseModels.Plugins
{
    public interface IPlugin
    {
        /// <summary>
        /// Adds the plug-in to the host; disposing the result removes it.
        /// </summary>
        IDisposable Initialize(IPluginHost host);
    }
}
