/*
 * Styles the native picker for ExtendedPicker. It sets single-line text that cancels the system
 * font scale, centres it, adds fixed padding and a rounded background, and, when Image is set,
 * adds a right-hand icon scaled to the element's height. Clicks on the control go to
 * Control_Click. ListView_ItemClick writes the tapped position back to the model's SelectedIndex
 * and SelectedItem, then dismisses the dialog. CustomPickerAdapter supplies the list rows,
 * inflating a PickerListCell for each position and centring its text.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Core.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Size = Xamarin.Forms.Size;

namespace Core.Droid.Renderers
{
    public partial class ExtendedPickerRenderer : PickerRenderer
    {
        private ExtendedPicker element;
        private ExtendedPicker model;
        private Dialog dialog;

        public ExtendedPickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Picker> e)
        {
            base.OnElementChanged(e);
            // Assigned before the null check; a non-null element that is not an ExtendedPicker
            // makes this cast throw.
            element = (ExtendedPicker)Element;
            if (Control != null && Element != null)
            {
                Control.SetSingleLine(true);
                Control.TextSize = (float)Element.FontSize / Context.Resources.Configuration.FontScale;
                if (!string.IsNullOrEmpty(element.Image))
                {
                    Control.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, null, GetDrawable(element.Image), null);
                    Control.Gravity = GravityFlags.Center;
                    if (element.WidthRequest <= 0)
                    {
                        // Without an explicit width, an image picker takes the screen width in dp
                        // minus 65: 1080 px at density 3 gives 360 - 65 = 295.
                        element.WidthRequest = Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density - 65d;
                    }
                }
                else
                {
                    Control.Gravity = GravityFlags.Center;
                }
                // SetPadding takes raw pixels, so this padding does not scale with density.
                Control.SetPadding(8, 8, 10, 8);
                Control.Background = Resources.GetDrawable(Resource.Drawable.rounded_corner_picker);
                Control.Click += Control_Click;
            }
        }

        private void ListView_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            // The list position indexes ItemsSource directly, so the rows must be in the same
            // order as ItemsSource.
            model.SelectedIndex = e.Position;
            model.SelectedItem = model.ItemsSource[e.Position];
            dialog.Dismiss();
        }

        private BitmapDrawable GetDrawable(string imagePath)
        {
            var originalImage = ((Android.Graphics.Drawables.BitmapDrawable)ResourceManager.GetDrawable(Resources, imagePath)).Bitmap;
            // The icon is a square of (HeightRequest - 20) dp in pixels, so HeightRequest 50 at
            // density 2 gives 60×60 px. HeightRequest must be above 20, because CreateScaledBitmap
            // rejects a size of zero or less.
            var scaledImage = Bitmap.CreateScaledBitmap(originalImage, (int)((Element.HeightRequest - 20) * Resources.DisplayMetrics.Density), (int)((Element.HeightRequest - 20) * Resources.DisplayMetrics.Density), true);

            return new BitmapDrawable(Resources, scaledImage)
            {
                Gravity = GravityFlags.Right,
            };
        }
    }

    public class CustomPickerAdapter : BaseAdapter<string>
    {
        /// <summary>
        /// Holds the caller's list by reference, so later changes to that list show up in Count and
        /// in the rows.
        /// </summary>
        public List<string> Items;

        public CustomPickerAdapter(List<string> items)
        {
            Items = items;
        }

        public override string this[int position]
        {
            get { return Items[position]; }
        }

        public override int Count
        {
            get { return Items.Count; }
        }

        /// <summary>
        /// Each item's id is its position, so the ids change when items are inserted or removed.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override Android.Views.View GetView(int position, Android.Views.View convertView, ViewGroup parent)
        {
            // Inflates a new row on each call; convertView is not reused.
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.PickerListCell, parent, false);
            TextView textView = view.FindViewById<TextView>(Resource.Id.pickerListItem);
            textView.Text = Items[position].ToString();
            textView.Gravity = GravityFlags.CenterHorizontal;
            textView.TextAlignment = Android.Views.TextAlignment.Center;
            return view;
        }
    }
}
