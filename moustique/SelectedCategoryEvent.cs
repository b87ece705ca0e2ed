using Prism.Events;

namespace moustique
{
    /// <summary>
    /// Prism pub/sub event whose payload is a selected category, test item or menu text.
    /// </summary>
    public class SelectedCategoryEvent : PubSubEvent<string>
    {
    }
}
