/*
 * Backs an ExtendedView with a view inflated from the extendedview layout and gives it one of two
 * backgrounds. By default it is a rounded GradientDrawable with a border and FillColor; when
 * TiledBackgroundImage is set, it is a bitmap repeated in both directions. The native view is
 * built only when the element first attaches. mainView is kept so later FillColor changes can
 * recolor the gradient in place.
 */
using System.ComponentModel;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Core.Droid.Helpers;
using Core.Views;
using System.IO;
using System;
using Android.App;

namespace Core.Droid.Renderers
{
    public class ExtendedViewRenderer : ViewRenderer<ExtendedView, Android.Views.View>
    {
        Android.Views.View mainView;

        public ExtendedViewRenderer(Context cont) : base(cont) { }

        protected override void OnElementChanged(ElementChangedEventArgs<ExtendedView> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                if (e.OldElement == null)
                {
                    ExtendedView view = e.NewElement as ExtendedView;

                    // Requires the renderer's Context to be an Activity, because it uses that
                    // Activity's LayoutInflater.
                    mainView = (Context as Activity).LayoutInflater.Inflate(Resource.Layout.extendedview, null);

                    int cornerRadius = DisplayHelper.ConvertToPixels(view.CornerRadius);

                    if (String.IsNullOrWhiteSpace(view.TiledBackgroundImage))
                    {
                        GradientDrawable gradientDrawable = new GradientDrawable();
                        gradientDrawable.SetCornerRadius(cornerRadius);
                        gradientDrawable.SetStroke(view.BorderThickness, view.BorderColor.ToAndroid());
                        gradientDrawable.SetColor(view.FillColor.ToAndroid());

                        mainView.Background = gradientDrawable;
                    }
                    else
                    {
                        // The resource is looked up by file name without extension, so tile.png
                        // resolves to the drawable named tile.
                        var imageName = Path.GetFileNameWithoutExtension(view.TiledBackgroundImage);

                        int reNameId = Resources.GetIdentifier(imageName, "drawable", Forms.Context.PackageName);
                        Bitmap tile = BitmapFactory.DecodeResource(Resources, reNameId);
                        BitmapDrawable drawable = new BitmapDrawable(Resources, tile);
                        // Repeat on both axes tiles the bitmap at its decoded size instead of
                        // stretching it.
                        drawable.SetTileModeXY(Android.Graphics.Shader.TileMode.Repeat, Android.Graphics.Shader.TileMode.Repeat);

                        mainView.SetBackground(drawable);
                    }

                    SetNativeControl(mainView);
                }
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Only a gradient background follows FillColor. A tiled background is not a
            // GradientDrawable, so the null-conditional call leaves it unchanged.
            if(e.PropertyName == nameof(ExtendedView.FillColor))
            {
                var element = Element as ExtendedView;

                (mainView.Background as GradientDrawable)?.SetColor(element.FillColor.ToAndroid());
            }
        }

        protected override void UpdateBackgroundColor()
        {
            base.UpdateBackgroundColor();
        }
    }
}
