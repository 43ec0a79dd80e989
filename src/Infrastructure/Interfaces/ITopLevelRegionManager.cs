/*
 * Exposes the top-level managers that the main window shows as tabs.
 */
using System.Collections.Generic;
using Sollavo.IntelliForms.BaseModels.Interfaces;

namespace Sollavo.IntelliForms.Infrastructure.Interfaces
{
    public interface ITopLevelRegionManager
    {
        IEnumerable<ITopLevelManager> Managers { get; }
    }
}
