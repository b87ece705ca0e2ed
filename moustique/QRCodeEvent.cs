/*
 * Prism publish-subscribe event carrying a string payload to its subscribers.
 */
namespace moustique
{
    using Prism.Events;
    using System.Runtime.CompilerServices;

    public class QRCodeEvent : PubSubEvent<string>
    {
        public QRCodeEvent()
        {
        }
    }
}
