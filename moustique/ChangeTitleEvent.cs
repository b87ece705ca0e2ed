/*
 * Prism pub-sub event that carries a single string payload to its subscribers.
 */
using Prism.Events;

namespace moustique
{
    public class ChangeTitleEvent : PubSubEvent<string>
    {
        public ChangeTitleEvent() : base()
        {
        }
    }
}
