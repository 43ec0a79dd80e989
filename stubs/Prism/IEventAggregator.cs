// Stand-in for Prism's Prism.Events.IEventAggregator (Prism is not served here): the shell only
// names it when MefUnityExtension registers it.
namespace Prism.Events
{
    public interface IEventAggregator
    {
    }
}
