using Prism.Events;

namespace moustique.Messages
{
    /// <summary>
    /// TestKindNotifyEvent
    /// </summary>
    public class TestKindNotifyEvent : PubSubEvent<MstqTestContents>
    {
    }
}
