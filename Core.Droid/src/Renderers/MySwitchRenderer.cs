/*
 * Shrinks the native switch to about half size and swaps in its own track and thumb drawables
 * whenever the renderer gets a control.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Core.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Core.Droid.Renderers
{
    public class MySwitchRenderer : SwitchRenderer
    {
        public MySwitchRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Switch> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                var width = Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density;
                // The scale is applied at draw time around the view's pivot and does not change
                // the size used in layout, so the switch keeps its unscaled layout space.
                Control.ScaleX = 0.53f;
                Control.ScaleY = 0.55f;

                Control.SetTrackResource(Resource.Drawable.track);
                Control.SetThumbResource(Resource.Drawable.thumb);
            }
        }
    }
}
