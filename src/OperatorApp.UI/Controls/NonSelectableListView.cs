/*
 * A list view whose rows never stay selected. Both constructors subscribe the same two handlers,
 * and each handler clears SelectedItem when the event carries a non-null item. Other subscribers
 * still receive the tap, but the selection highlight does not remain.
 */
namespace OperatorApp.UI.Controls
{
    public class NonSelectableListView : ListView
    {
        /// <summary>
        /// Passes the caching strategy to the base class and wires the same handlers as the
        /// parameterless constructor.
        /// </summary>
        public NonSelectableListView(ListViewCachingStrategy strategy) : base(strategy)
        {
            ItemSelected += NonSelectableListView_ItemSelected;
            ItemTapped += NonSelectableListView_ItemTapped;
        }

        public NonSelectableListView()
        {
            ItemSelected += NonSelectableListView_ItemSelected;
            ItemTapped += NonSelectableListView_ItemTapped;
        }

        #region Properties and backing fields

        /// <summary>
        /// A two-way bindable flag, stored and read through GetValue/SetValue.
        /// </summary>
        public static readonly BindableProperty IsScrollingDisabledProperty =
            BindableProperty.Create(nameof(IsScrollingDisabled), typeof(bool), typeof(NonSelectableListView),
                false, BindingMode.TwoWay, propertyChanged: OnIsScrollingDisabledChanged);

        private static void OnIsScrollingDisabledChanged(BindableObject bindable, object oldvalue, object newvalue)
        {

        }

        public bool IsScrollingDisabled
        {
            get => (bool)this.GetValue(IsScrollingDisabledProperty);
            set => this.SetValue(IsScrollingDisabledProperty, value);
        }
        #endregion Properties and backing fields

        private void NonSelectableListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Skips taps that carry no item.
            if (e.Item == null) return;
            (sender as ListView).SelectedItem = null;
        }

        private void NonSelectableListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem raises ItemSelected again with a null item. This check stops
            // the handler from acting on that second event.
            if (e.SelectedItem != null)
                (sender as ListView).SelectedItem = null;
        }
    }
}
