using Prism.Events;

namespace moustique
{
    /// <summary>
    /// Prism pub/sub event whose payload is the record to edit, sent to the input page that was just opened.
    /// </summary>
    public class DataEdiEvent : PubSubEvent<MstqTestContents>
    {
    }
}
