using System.Threading.Tasks;

namespace Sollavo.IntelliForms.Infrastructure.Interfaces.Processors
{
    public interface IApplicationStartupListener
    {
        /// <summary>
        /// Throwing OperationCanceledException stops start-up and closes the main window.
        /// </summary>
        Task OnApplicationStartup();
    }
}
