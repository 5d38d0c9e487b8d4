/*
 * Restyles the slider. The Forms track colours are made transparent so the rounded background
 * drawable shows as the track, and the thumb drawable is chosen from whether the control is
 * enabled at attach time.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Core.Droid.Renderers
{
    public class ExtendedSliderRenderer : SliderRenderer
    {
        public ExtendedSliderRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Slider> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                // Transparent track colours leave rounded_corner_slider as the only visible track.
                Element.MinimumTrackColor = Xamarin.Forms.Color.Transparent;
                Element.MaximumTrackColor = Xamarin.Forms.Color.Transparent;

                // The thumb is chosen only here, so a later change to Enabled does not swap it.
                Control.SetBackgroundResource(Resource.Drawable.rounded_corner_slider);
                ((SeekBar)Control).SetThumb(Resources.GetDrawable(Control.Enabled ? Resource.Drawable.thumb_slider : Resource.Drawable.thumb_slider_off));
            }
        }
    }
}
