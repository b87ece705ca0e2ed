/*
 * Picks the row template for a result list item. A ResultListItem whose LowStandard is above zero
 * gets ValueCheckTemplateB, and everything else gets ValueCheckTemplateA.
 */
using Xamarin.Forms;

namespace moustique.CustomDataTemplateSelector
{
    public class CustomCheckResultDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ValueCheckTemplateNone;

        public CustomCheckResultDataTemplateSelector()
        {

        }

        public DataTemplate ValueCheckTemplateA { get; set; }
        public DataTemplate ValueCheckTemplateB { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // A is also the result for null or non-ResultListItem items, so if A is left
            // unassigned those rows get a null template.
            DataTemplate template = ValueCheckTemplateA;

            if (item != null && item is ResultListItem)
            {
                var resultItem = (ResultListItem)item;

                // A LowStandard of zero or below takes the A branch: 0 picks A, 5 picks B.
                if (resultItem.LowStandard > 0)
                {
                    template = ValueCheckTemplateB;
                }
                else
                {
                    template = ValueCheckTemplateA;
                }
            }

            return template;
        }

    }
}
