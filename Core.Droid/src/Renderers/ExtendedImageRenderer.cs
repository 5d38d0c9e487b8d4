/*
 * Forwards raw touch-down and touch-up events from the native image to the ExtendedImage's
 * OnTouchStart and OnTouchEnd, then lets the base renderer process the event as usual.
 */
using System;
using Android.Content;
using Android.Views;
using Core.Droid;
using Core.Renderers;
using Core.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Core.Droid.Renderers
{
    public class ExtendedImageRenderer : ImageRenderer
    {
        public ExtendedImageRenderer(Android.Content.Context cont) : base(cont)
        {
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // The element must be an ExtendedImage; the as-cast gives null for any other Image.
            var element = Element as Views.ExtendedImage;
            // Only Down and Up are forwarded; Move and Cancel go straight to the base handler.
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    element.OnTouchStart();
                    break;
                case MotionEventActions.Up:
                    element.OnTouchEnd();
                    break;
            }
            return base.OnTouchEvent(e);
        }
    }
}
