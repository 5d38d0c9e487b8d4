/*
 * A one-unit-high horizontal rule that stretches across its container, centers vertically and is
 * filled with a fixed color.
 */
using Xamarin.Forms;

namespace Core.Views {
    public class Separator : ContentView {
        public Separator () {
            HeightRequest = 1;
            VerticalOptions = LayoutOptions.Center;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            BackgroundColor = Color.FromHex ("#DBDBDB");
        }
    }
}
