/*
 * Prism pub-sub event that carries a single string payload to its subscribers.
 */
using Prism.Events;

namespace moustique
{
    public class SelectedTestItemEvent : PubSubEvent<string>
    {
        public SelectedTestItemEvent():base()
        {
        }
    }
}
