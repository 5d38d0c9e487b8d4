/*
 * Image view built on FFImageLoading's CachedImage, set up from its companion XAML markup.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Core.Views {
    public partial class CircleImage : CachedImage {
        public CircleImage () {
            InitializeComponent ();
        }
    }
}
