/*
 * Prism pub-sub event whose subscribers receive a single int payload.
 */
using Prism.Events;

namespace moustique
{
    public class MailUpdateCompletedEvent : PubSubEvent<int>
    {
        public MailUpdateCompletedEvent() : base()
        {
        }
    }
}
