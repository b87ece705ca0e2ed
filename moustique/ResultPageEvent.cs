/*
 * Defines a Prism pub/sub event that carries a MstqTestContents as its payload.
 */
using Prism.Events;

namespace moustique
{
    public class ResultPageEvent : PubSubEvent<MstqTestContents>
    {

    }
}
