/*
 * Adds a bindable ItemsSource to a Xamarin.Forms Picker: whenever a new collection is assigned,
 * the picker's item list is rebuilt from each element's ToString() text.
 */
using Xamarin.Forms;
using System.Collections;
using System.Collections.Generic;

namespace moustique.Helper
{
    /// <summary>
    /// Pickerはデータバインディングが出来ないので
    /// ここに対応できるようにする
    /// http://forums.xamarin.com/discussion/9496/picker-databinding
    /// http://forums.xamarin.com/discussion/comment/20540/#Comment_20540
    /// </summary>
    public class BindablePicker : Picker
    {
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create<BindablePicker, IEnumerable>(o => o.ItemsSource, default(IEnumerable), propertyChanged: OnItemsSourceChanged);

        private static void OnItemsSourceChanged(BindableObject bindable, IEnumerable oldValue, IEnumerable newValue)
        {
            var Picker = bindable as BindablePicker;
            // Items are cleared before the null check, so assigning null empties the picker.
            // Adding to or removing from the same collection instance does not rebuild the list;
            // only assigning a different value does.
            Picker.Items.Clear();

            if (newValue == null)
            {
                return;
            }

            foreach (var DataItem in newValue)
            {
                Picker.Items.Add(DataItem.ToString());
            }
        }
    }
}
