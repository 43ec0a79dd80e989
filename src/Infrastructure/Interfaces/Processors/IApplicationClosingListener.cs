using System.Threading.Tasks;

namespace Sollavo.IntelliForms.Infrastructure.Interfaces.Processors
{
    public interface IApplicationClosingListener
    {
        /// <summary>
        /// Throwing OperationCanceledException keeps the application open.
        /// </summary>
        Task OnApplicationClosing();
    }
}
