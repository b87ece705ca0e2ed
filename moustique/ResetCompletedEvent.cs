using Prism.Events;

namespace moustique
{
    /// <summary>
    /// Prism pub/sub event whose payload is the result code of a password reset.
    /// </summary>
    public class ResetCompletedEvent : PubSubEvent<int>
    {
    }
}
