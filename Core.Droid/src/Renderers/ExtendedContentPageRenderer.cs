/*
 * Declares a class with an empty constructor and no base type, so it adds no rendering behaviour.
 */
using Android.Content;
using Core.Views;
using obsaTec.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Core.Droid.Renderers
{
    public class ExtendedContentPageRenderer
    {
        public ExtendedContentPageRenderer()
        {
        }
    }
}
