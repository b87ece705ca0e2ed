/*
 * Runs a bound ICommand when a ListView item is tapped, using an attached property. Setting the
 * property on a ListView hooks that list's ItemTapped event. The shared handler then reads the
 * command back from the tapped list and executes it with the tapped item.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace moustique
{
    public class ItemTapped
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.CreateAttached(
                propertyName: "Command",
                returnType: typeof(ICommand),
                declaringType: typeof(ListView),
                defaultValue: default(ICommand),
                propertyChanged: OnItemTappedChanged);

        public static ICommand GetItemTapped(BindableObject bindable)
        {
            return (ICommand)bindable.GetValue(CommandProperty);
        }

        public static void SetItemTapped(BindableObject bindable, ICommand value)
        {
            bindable.SetValue(CommandProperty, value);
        }

        public static void OnItemTappedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ListView obj)
            {
                // Removing before adding keeps a single subscription per list, however often the
                // command is reassigned.
                obj.ItemTapped -= OnItemTapped;
                obj.ItemTapped += OnItemTapped;
            }
        }

        private static void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            var obj = sender as ListView;

            var command = GetItemTapped(obj);

            // A null command does nothing. CanExecute and Execute both receive the tapped item as
            // their parameter.
            if (command != null && command.CanExecute(e.Item))
            {
                command.Execute(e.Item);
            }
        }
    }
}
