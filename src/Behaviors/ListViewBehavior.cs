/*
 * Lets XAML attach an ICommand to a ListView and runs that command with each tapped item. Setting
 * the attached property rewires the list's ItemTapped handler. One static handler serves every
 * list because it reads the command back from the ListView that raised the tap.
 */
namespace ValmeRia.Behaviors
{
    using System.Windows.Input;
    using Xamarin.Forms;

    /// <summary>
    /// Runs a command with the tapped item of a ListView.
    /// </summary>
    public static class ListViewBehavior
    {
        public static readonly BindableProperty ItemTappedCommandProperty = BindableProperty.CreateAttached(
            "ItemTappedCommand",
            typeof(ICommand),
            typeof(ListViewBehavior),
            null,
            propertyChanged: OnItemTappedCommandChanged);

        public static ICommand GetItemTappedCommand(BindableObject view) => (ICommand)view.GetValue(ItemTappedCommandProperty);

        public static void SetItemTappedCommand(BindableObject view, ICommand value) => view.SetValue(ItemTappedCommandProperty, value);

        private static void OnItemTappedCommandChanged(BindableObject view, object oldValue, object newValue)
        {
            // The property can be set on other objects, but it has no effect there.
            if (view is ListView listView)
            {
                // Removing the handler first stops it from being attached twice when the command
                // is replaced. Removing a handler that was never attached does nothing.
                listView.ItemTapped -= OnItemTapped;

                if (newValue != null)
                {
                    listView.ItemTapped += OnItemTapped;
                }
            }
        }

        private static void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            var command = GetItemTappedCommand((ListView)sender);

            // If the command is null or its CanExecute returns false for the item, the tap is
            // ignored.
            if (command != null && command.CanExecute(e.Item))
            {
                command.Execute(e.Item);
            }
        }
    }
}
