/*
 * Gives a top-level manager's view model a title and help keyword.
 */
namespace Sollavo.IntelliForms.BaseModels.Interfaces
{
    public interface ITopLevelManagerViewModel
    {
        string Title { get; }

        string HelpKeyword { get; }
    }
}
