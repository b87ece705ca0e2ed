/*
 * Prism publish-subscribe event whose subscribers receive an int payload.
 */
namespace moustique
{
    using Prism.Events;
    using System.Runtime.CompilerServices;

    public class ChangeSettingEvent : PubSubEvent<int>
    {
        public ChangeSettingEvent()
        {
        }
    }
}
