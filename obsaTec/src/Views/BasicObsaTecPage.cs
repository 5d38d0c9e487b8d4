/*
 * Builds a page base that hides the navigation bar and draws its own TransparentToolbar above the
 * page content. Setting ChildContent wraps the given view in a two-row grid, with the toolbar in a
 * fixed 70-unit top row when it is visible and the content filling both rows when it is not.
 * Title, IsMenuPage and IsToolbarVisible pass their values on to the toolbar, whose back and menu
 * events pop the navigation stack or open the app menu. Derived pages add a right-hand toolbar
 * button by overriding the SetToolbarRightButton hook that the constructor calls.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Core.Views;
using System.Runtime.CompilerServices;
using Core;
using obsaTec.Views.Components;

namespace obsaTec.Views
{
    public partial class BasicObsaTecPage : ExtendedContentPage
    {
        /// <summary>
        /// Each change of ChildContent replaces the page Content with a new grid, and toolbar
        /// visibility is read only at that moment, so a later IsToolbarVisible change shows or
        /// hides the toolbar without moving the content between rows.
        /// </summary>
        public static readonly BindableProperty ChildContentProperty =
            BindableProperty.Create("ChildContent", typeof(View), typeof(BasicObsaTecPage), null, BindingMode.OneWay,
                null, (bindable, oldValue, newValue) =>
                {
                    var grid = new Grid();
                    grid.RowDefinitions.Add(new RowDefinition() { Height = 70 });
                    grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                    grid.RowSpacing = 0;
                    // With the toolbar hidden, the content spans both rows so the 70-unit header
                    // row is not left empty.
                    if ((bindable as BasicObsaTecPage).toolbar.IsVisible)
                    {
                        grid.Children.Add((bindable as BasicObsaTecPage).toolbar, 0, 0);
                        grid.Children.Add((View)newValue, 0, 1);
                    }
                    else
                    {
                        grid.Children.Add((View)newValue, 0, 0);
                        Grid.SetRowSpan((View)newValue, 2);
                    }

                    (bindable as BasicObsaTecPage).Content = grid;

                });
        public View ChildContent
        {
            get { return (View)GetValue(ChildContentProperty); }
            set { SetValue(ChildContentProperty, value); }
        }

        /// <summary>
        /// Defaults to true, so the toolbar is shown unless a page turns it off; the callback only
        /// sets the toolbar's IsVisible.
        /// </summary>
        public static readonly BindableProperty IsToolbarVisibleProperty =
            BindableProperty.Create("IsToolbarVisible", typeof(bool), typeof(BasicObsaTecPage), true, BindingMode.OneWay,
                null, (bindable, oldValue, newValue) => { (bindable as BasicObsaTecPage).toolbar.IsVisible = (bool)newValue; });

        public bool IsToolbarVisible
        {
            get { return (bool)GetValue(IsToolbarVisibleProperty); }
            set { SetValue(IsToolbarVisibleProperty, value); }
        }

        public static readonly BindableProperty IsMenuPageProperty =
            BindableProperty.Create("IsMenuPage", typeof(bool), typeof(BasicObsaTecPage), false,
                BindingMode.OneWay,
                null, (bindable, oldValue, newValue) => { (bindable as BasicObsaTecPage).toolbar.IsMenu = (bool)newValue; });

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create("Title", typeof(string), typeof(BasicObsaTecPage), "", BindingMode.OneWay,
                null, (bindable, oldValue, newValue) => { (bindable as BasicObsaTecPage).toolbar.Title = (string)newValue; });

        /// <summary>
        /// Shared by the property callbacks and the ChildContent layout; it is created in the
        /// constructor after InitializeComponent.
        /// </summary>
        public TransparentToolbar toolbar;

        void Toolbar_MenuPressed(object sender, System.EventArgs e)
        {
            App.Instance.OpenMenu();
        }

        public BasicObsaTecPage()
        {
            InitializeComponent();
            // The page's own toolbar takes the place of the navigation bar, so the built-in one is
            // hidden.
            NavigationPage.SetHasNavigationBar(this, false);

            toolbar = new TransparentToolbar();

            toolbar.BackPressed += Toolbar_BackPressed;
            toolbar.MenuPressed += Toolbar_MenuPressed;
            // Because this virtual hook is called from the base constructor, an override runs
            // before the derived constructor's body.
            SetToolbarRightButton();
        }

        public virtual void SetToolbarRightButton()
        {

        }

        public void SetToolbarRightButton(string text, string image, Action command)
        {
            toolbar.SetRightButton(text, image, command);
        }

        /// <summary>
        /// The toolbar is disabled before the pop is awaited so further taps are ignored while it
        /// runs, and it is not re-enabled here; with a binding context set, the pop goes through
        /// the CoreViewModel's Navigation instead of the page's own.
        /// </summary>
        public async void Toolbar_BackPressed(object sender, System.EventArgs e)
        {
            ((TransparentToolbar)sender).IsEnabled = false;

            if (BindingContext == null)
                await Navigation.PopAsync();
            else
                await (BindingContext as CoreViewModel).Navigation.PopAsync();
        }

        public void HideBackButton(bool isHided)
        {
            toolbar.HideBack(isHided);
        }


        bool isRootMenuPage;
        public bool IsRootMenuPage
        {
            get
            {
                return isRootMenuPage;
            }
            set
            {
                isRootMenuPage = value;
            }
        }

        public bool IsMenuPage
        {
            get { return (bool)GetValue(IsMenuPageProperty); }
            set { SetValue(IsMenuPageProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }


        public bool IsModalRoot { get; set; }

        /// <summary>
        /// Defaults to the primary style color and binds two-way; on change the callback raises
        /// PropertyChanged under the CategoryColor name.
        /// </summary>
        public static readonly BindableProperty CategoryColorProperty = BindableProperty
            .Create("CategoryColor", typeof(Color), typeof(BasicObsaTecPage),
            defaultValue: Styles.Colors.PrimaryColor,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldVal, newVal) =>
            {
                (bindable as BasicObsaTecPage).colorChanged((Color)newVal);
            });

        public Color CategoryColor
        {
            get { return (Color)GetValue(CategoryColorProperty); }
            set { SetValue(CategoryColorProperty, value); }
        }

        private void colorChanged(Color newVal)
        {
            OnPropertyChanged(nameof(CategoryColor));
        }
    }
}
