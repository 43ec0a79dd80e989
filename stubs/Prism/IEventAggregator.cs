// Stand-in for Prism's Prism.Events.IEventAggregator and EventAggregator (Prism is not served
// here): MefUnityExtension registers the class as the one shared event aggregator; the shell
// publishes and subscribes to no event, so neither has members.
namespace Prism.Events
{
    public interface IEventAggregator
    {
    }

    public class EventAggregator : IEventAggregator
    {
    }
}
