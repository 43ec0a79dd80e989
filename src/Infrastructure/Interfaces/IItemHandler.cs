/*
 * Opens a given item, returning a task to await.
 */
using System.Threading.Tasks;

namespace Sollavo.IntelliForms.Infrastructure.Interfaces
{
    public interface IItemHandler
    {
        Task OpenAsync(object item);
    }
}
