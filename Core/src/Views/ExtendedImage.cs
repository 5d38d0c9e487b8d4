/*
 * Dims the image to 80% opacity when a touch starts and restores full opacity when it ends, but
 * only while it is enabled.
 */
using Xamarin.Forms;

namespace Core.Views
{
    public class ExtendedImage : Image
    {
        #region Events

        public void OnTouchStart()
        {
            if (IsEnabled)
            {
                Opacity = 0.8;
            }
        }

        public void OnTouchEnd()
        {
            if (IsEnabled)
            {
                Opacity = 1.0;
            }
        }

        #endregion
    }
}
