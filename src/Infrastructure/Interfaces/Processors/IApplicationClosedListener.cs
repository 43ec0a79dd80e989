/*
 * Receives an awaitable notice after the application has closed.
 */
using System.Threading.Tasks;

namespace Sollavo.IntelliForms.Infrastructure.Interfaces.Processors
{
    public interface IApplicationClosedListener
    {
        Task OnApplicationClosed();
    }
}
