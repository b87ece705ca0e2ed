using Prism.Events;

namespace moustique
{
    /// <summary>
    /// タイトル通知用PubSubEvent
    /// string - ページ名
    /// </summary>
    public class TitleNotifyEvent : PubSubEvent<string>
    {
    }
}
