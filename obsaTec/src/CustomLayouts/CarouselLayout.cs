/*
 * Builds a horizontally scrolling carousel and a tab strip from one list of items. CarouselLayout
 * turns each item into a view through ItemTemplate, with the item as that view's binding context,
 * and scrolls to the view whose context is SelectedItem. DynamicTemplateLayout is a view that can
 * stand as such an item view, showing the View that an ICarouselViewModel item carries.
 * PagerIndicatorTabs makes one button per item in columns produced by SpacingConverter, and a tap
 * writes that item into its SelectedItem, which is two-way by default, so a binding carries it
 * back to its source.
 */
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace obsaTec.CustomLayouts
{
    /// <summary>
    /// A horizontal strip of pages, one made from ItemTemplate for each item of ItemsSource; it
    /// scrolls to SelectedItem.
    /// </summary>
    public class CarouselLayout : ScrollView
    {
        public enum IndicatorStyleEnum
        {
            None,
            Dots,
            Tabs
        }

        /// <summary>
        /// Only replacing the whole list calls MakeItems, and that rebuilds every child; adding to
        /// or removing from the same list changes nothing here.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(CarouselLayout), null,
                propertyChanged: (bindable, oldValue, newValue) => ((CarouselLayout)bindable).MakeItems());

        /// <summary>
        /// Two-way by default, but the carousel only reads it: scrolling by hand does not write a
        /// value back.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(CarouselLayout), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((CarouselLayout)bindable).ShowSelected());

        readonly StackLayout stack = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
        DataTemplate itemTemplate;

        public IndicatorStyleEnum IndicatorStyle { get; set; }

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        /// <summary>
        /// Not bindable; its setter rebuilds the children just as a new ItemsSource does, so the
        /// two can be set in either order.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get => itemTemplate;
            set
            {
                itemTemplate = value;
                MakeItems();
            }
        }

        public CarouselLayout()
        {
            Orientation = ScrollOrientation.Horizontal;
            Content = stack;
        }

        void MakeItems()
        {
            stack.Children.Clear();
            // The children stay empty until both are set.
            if (ItemsSource == null || ItemTemplate == null)
                return;

            foreach (var item in ItemsSource)
            {
                // The template's root must be a View, or this cast throws.
                var view = (View)ItemTemplate.CreateContent();
                view.BindingContext = item;
                stack.Children.Add(view);
            }
            ShowSelected();
        }

        void ShowSelected()
        {
            // This is reference equality, not Equals, so an equal but distinct object matches no
            // view and nothing scrolls.
            var view = stack.Children.FirstOrDefault(v => v.BindingContext == SelectedItem);
            // The scroll is started but not awaited; with no match, the position stays where it
            // is.
            if (view != null)
                ScrollToAsync(view, ScrollToPosition.Start, true);
        }
    }

    /// <summary>
    /// Shows the view of the carousel item it is bound to.
    /// </summary>
    public class DynamicTemplateLayout : ContentView
    {
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            Content = (BindingContext as ICarouselViewModel)?.View;
        }
    }

    /// <summary>
    /// One tab a carousel item, in equal columns; a tapped tab becomes SelectedItem.
    /// </summary>
    public class PagerIndicatorTabs : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(PagerIndicatorTabs), null,
                propertyChanged: (bindable, oldValue, newValue) => ((PagerIndicatorTabs)bindable).MakeTabs());

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(PagerIndicatorTabs), null, BindingMode.TwoWay);

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        void MakeTabs()
        {
            Children.Clear();
            // The columns are rebuilt before the null check, so a null list still goes through
            // SpacingConverter.
            ColumnDefinitions = (ColumnDefinitionCollection)new SpacingConverter().Convert(ItemsSource, null, null, null);
            if (ItemsSource == null)
                return;

            for (int i = 0; i < ItemsSource.Count; i++)
            {
                // Declared inside the loop, so each tap handler captures its own item rather than
                // the last one.
                var item = ItemsSource[i];
                // Items that are not CoreViewModel get a button with no text.
                var tab = new Button { Text = (item as Core.CoreViewModel)?.Title };
                tab.Clicked += (sender, e) => SelectedItem = item;
                Children.Add(tab, i, 0);
            }
        }
    }
}
