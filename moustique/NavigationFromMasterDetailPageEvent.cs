/*
 * Declares a Prism publish/subscribe event whose payload is a string.
 */
using System;

namespace moustique {
    public class NavigationFromMasterDetailPageEvent : Prism.Events.PubSubEvent<String> { }
}
