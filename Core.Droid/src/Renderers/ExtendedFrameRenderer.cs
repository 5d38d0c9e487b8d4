/*
 * Gives an ExtendedFrame a background drawable chosen from its CornerRadius and IsListElement. For
 * rounded frames that can be pressed, it swaps between a pressed drawable and the normal one as
 * touches arrive. OnElementChanged picks the drawable only on the first attach. The Touch handler
 * passes each event to a GestureDetector built around a CustomGestureListener before it switches
 * drawables.
 */
using System;
using System.Runtime;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Core.Droid;
using Core.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;

namespace Core.Droid.Renderers
{
    public class ExtendedFrameRenderer : FrameRenderer
    {
        CustomGestureListener _listener;
        GestureDetector _detector;

        public ExtendedFrameRenderer(Context cont) : base(cont)
        {
            _listener = new CustomGestureListener();
            // The detector is created once per renderer and is shared by every touch event this
            // renderer receives.
            _detector = new GestureDetector(_listener);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            base.OnElementChanged(e);
            // Runs only when there is no old element, so a renderer that is handed a new element
            // keeps its earlier background and touch subscription.
            if (e.NewElement != null && e.OldElement == null)
            {
                // This direct cast needs an ExtendedFrame; any other Frame makes it throw
                // InvalidCastException.
                var view = (ExtendedFrame)e.NewElement;
                // A CornerRadius above 0 and up to 1, or a negative one, matches neither branch,
                // so the base background stays.
                if (view.CornerRadius > 1)
                {
                    SetBackgroundResource(Resource.Drawable.FrameRendererShadows);
                    if (view.CanBePressed)
                    {
                        Touch += ExtendedFrameRenderer_Touch;
                    }
                }

                if (view.CornerRadius == 0)
                {
                    if (!view.IsListElement)
                    {
                        SetBackgroundResource(Resource.Drawable.ExtendedFrameWithShadows);
                    }
                    else
                    {
                        SetBackgroundResource(Resource.Drawable.ListFrameBackground);
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        void ExtendedFrameRenderer_Touch(object sender, TouchEventArgs e)
        {
            // The detector sees every event first, before the background changes.
            _detector.OnTouchEvent(e.Event);
            // Down shows the pressed drawable and Up, Cancel or Move restores the normal one.
            if (e.Event.Action == MotionEventActions.Down)
            {
                SetBackgroundResource(Resource.Drawable.ExtendedFrameTouched);
            }

            if (e.Event.Action == MotionEventActions.Up || e.Event.Action == MotionEventActions.Cancel || e.Event.Action == MotionEventActions.Move)
            {
                SetBackgroundResource(Resource.Drawable.FrameRendererShadows);
            }
            // Leaving Handled false lets the touch carry on to the base view's own handling.
            e.Handled = false;
        }

        void ExtendedFrameRenderer_GenericMotion(object sender, GenericMotionEventArgs e)
        {
            _detector.OnTouchEvent(e.Event);
            e.Handled = false;
        }
    }
}
