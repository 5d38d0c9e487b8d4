/*
 * A menu cell that recolors itself when tapped, updates the previously selected cell through the
 * main page's menu, and then forwards the tap to FrameTapped after a short delay.
 */
using System;
using System.Threading.Tasks;
using Core.Views;
using obsaTec.Styles;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaTec.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuSelectionView : SelectionView
    {
        public enum IconState
        {
            normal,
            selected,
            white
        }

        public MenuSelectionView()
        {
            InitializeComponent();

            var f = GetFrame();
            f.GestureRecognizers.Clear();
            f.HasShadow = false;
            f.OutlineColor = Color.Transparent;

            SetIcon(IconState.normal);
        }

        public void MenuItemTapped(object sender, EventArgs e)
        {
            BackgroundColor = Styles.Colors.MenuCellTapped;
            TextColor = Color.White;
            SetIcon(IconState.normal);
            
            //restore color
            var last = (((ExtendedMasterDetailPage)App.Instance.MainPage).Master as MenuPage)?.LastSelected;
            // The as cast makes last null when Master is not a MenuPage, and it is also null when
            // nothing was selected yet.
            if (last != null)
            {
                // If last shows this cell's text, it takes this cell's white text and white icon;
                // otherwise it gets the default colors.
                last.TextColor = last.Text == Text ? TextColor : Colors.TextColor;
                last.SetIcon(last.Text == Text ? IconState.white : IconState.normal);
            }

            // Waits 100 ms on a pool thread, then marshals FrameTapped back to the UI thread.
            Task.Run(async () =>
                     {
                         await Task.Delay(100);
                         Device.BeginInvokeOnMainThread(() => FrameTapped(sender, e));
                     });
        }

        public void SetIcon(IconState state)
        {
        }
    }
}
