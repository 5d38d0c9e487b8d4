/*
 * Shows a menu page whose selection is driven by a two-way bindable string. When that string or
 * the binding context changes, the page forgets its remembered item and parses the string as a
 * MenuPages value. Two reset methods restyle the menu's children: one keeps the remembered item's
 * selected icon, the other resets every icon and forgets the item.
 */
using System;
using obsaTec.Views.Components;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaTec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : ContentPage
    {
        MenuSelectionView lastSelected;

        public MenuSelectionView LastSelected => lastSelected;

        public MenuPage()
        {
            InitializeComponent();
            Title = "Title";
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            UpdateSelectedMenu();
        }

        #region SelectedMenu Property

        /// <summary>
        /// Two-way binding lets a change made on the page flow back to the bound source. Every
        /// value change reruns UpdateSelectedMenu.
        /// </summary>
        public static readonly BindableProperty SelectedMenuProperty = BindableProperty.Create("SelectedMenu", typeof(string), typeof(MenuPage), null, defaultBindingMode: BindingMode.TwoWay, propertyChanged:
            (bindable, oldVal, newVal) => (bindable as MenuPage).UpdateSelectedMenu());

        public string SelectedMenu
        {
            get => (string)GetValue(SelectedMenuProperty);
            set => SetValue(SelectedMenuProperty, value);
        }

        #endregion

        void UpdateSelectedMenu()
        {
            // The remembered item is cleared before the blank check, so a null or whitespace value
            // leaves nothing selected.
            lastSelected = null;

            if (string.IsNullOrWhiteSpace(SelectedMenu))
                return;

            // Enum.Parse is case-sensitive here and throws ArgumentException when the text matches
            // no MenuPages name.
            var menu = (ViewModels.MenuViewModel.MenuPages)Enum.Parse(typeof(ViewModels.MenuViewModel.MenuPages), SelectedMenu);
        }

        public void CleanSelection()
        {
            foreach (var item in menuItems.Children)
            {
                // Only an exact runtime type name matches, so subclasses of MenuSelectionView are
                // skipped.
                if (item.GetType().Name == "MenuSelectionView")
                {
                    item.BackgroundColor = Color.Transparent;
                    ((MenuSelectionView)item).TextColor = Color.White;
                }
            }
            // After every item is reset, only the remembered item gets its selected icon back.
            if (lastSelected != null)
            {
                lastSelected.TextColor = Color.White;
                lastSelected.SetIcon(MenuSelectionView.IconState.selected);
            }
        }

        public void CleanAllSelections()
        {
            foreach (var item in menuItems.Children)
            {
                if (item.GetType().Name == "MenuSelectionView")
                {
                    item.BackgroundColor = Color.Transparent;
                    ((MenuSelectionView)item).TextColor = Color.White;
                    ((MenuSelectionView)item).SetIcon(MenuSelectionView.IconState.normal);
                }
            }
            lastSelected = null;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Only iOS gets this container background.
            if (Device.RuntimePlatform == Device.iOS)
            {
                allContainer.BackgroundColor = Color.FromHex("#676874");
            }
        }
    }
}
