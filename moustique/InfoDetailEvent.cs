/*
 * Event that carries a selected push notice item to its subscribers.
 */
using Prism.Events;

namespace moustique
{
    public class InfoDetailEvent : PubSubEvent<PushInfoListItem>
    {
    }
}
