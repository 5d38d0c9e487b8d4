/*
 * Android list renderer that applies ExtendedListView options once, on first attach: it hides the
 * scroll bar, recolors the selector and turns off long clicks. The DisableScroll and
 * DisableSelection flags are copied into fields so DispatchTouchEvent can filter touches later.
 * Each new ItemsSource resizes the list and scrolls to its first item.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Core.Droid.Helpers;
using Core.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Core.Droid.Renderers
{
    public class ExtendedListViewRenderer : Xamarin.Forms.Platform.Android.ListViewRenderer
    {
        /// <summary>
        /// Copied from the element on attach and read on every touch.
        /// </summary>
        private bool DisableScroll, DisableSelection;

        public ExtendedListViewRenderer(Context cont) : base(cont)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ListView> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement == null && e.NewElement != null && Control != null)
            {
                var xfList = (ExtendedListView)e.NewElement;

                if (xfList != null)
                {
                    if (xfList.DisableScroll)
                        Control.VerticalScrollBarEnabled = false;

                    // The selector and cache hint take SelectedColor. With DisableSelection and a
                    // Transparent SelectedColor, the highlight is invisible.
                    if (xfList.DisableSelection || xfList.SelectedColor != Color.Transparent)
                    {
                        var selected = xfList.SelectedColor.ToAndroid();

                        Control.CacheColorHint = selected;
                        Control.Selector = new ColorDrawable { Color = selected };
                    }

                    DisableScroll = xfList.DisableScroll;
                    DisableSelection = xfList.DisableSelection;
                }

                Control.LongClickable = false;
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == ItemsView<Cell>.ItemsSourceProperty.PropertyName)
            {
                var items = (IList)Element.ItemsSource;
                // Height is RowHeight times the item count, with a floor of 300. For example,
                // RowHeight 40 with 5 items gives 300, and with 10 items gives 400.
                Element.HeightRequest = Element.RowHeight * items.Count < 300 ? 300 : Element.RowHeight * items.Count;
                if(items.Count > 0)
                Element.ScrollTo(items[0], ScrollToPosition.MakeVisible, true);
            }
        }

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            // Returning true consumes the event before the list sees it. With DisableSelection no
            // taps or scrolls reach the list; DisableScroll drops only Move events.
            if (DisableSelection)
                return true;

            if (DisableScroll && (e.Action == MotionEventActions.Move))
                return true;

            return base.DispatchTouchEvent(e);
        }
    }
}
