/*
 * Builds the Xam.Forms.Labs resolver for Android and installs it globally; Close has an empty
 * body.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Core;
using Core.Droid;
using Xam.Forms.Labs;
using Xam.Forms.Labs.Services;

namespace Core.Droid.Helpers
{
    public static class AppHelper
    {
        public static void Close()
        {
        }

        public static void SetIoc()
        {
            var resolverContainer = new SimpleContainer();
            // Registers factories: IDevice yields the current Android device, IDisplay is resolved
            // through that device, and IDependencyContainer returns the container itself.
            resolverContainer.Register<IDevice>(t => AndroidDevice.CurrentDevice)
                             .Register<IDisplay>(t => t.Resolve<IDevice>().Display)
                             .Register<IDependencyContainer>(t => resolverContainer);
            Resolver.SetResolver(resolverContainer.GetResolver());
        }
    }
}
