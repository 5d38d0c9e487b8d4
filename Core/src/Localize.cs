/*
 * Looks up localized strings in this assembly's resources, using a culture read once from the
 * platform's ILocalize implementation. GetString builds a new ResourceManager for the given base
 * name on every call.
 */
using System.Reflection;
using System.Resources;
using Xamarin.Forms;

namespace Core
{
    public class Localize
    {
        private static readonly System.Globalization.CultureInfo ci;

        static Localize()
        {
            // If this throws, every later use of Localize throws TypeInitializationException.
            ci = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
        }

        public static string GetString(string resourceId, string key)
        {
            var resourceManager = new ResourceManager(resourceId, typeof (Localize).GetTypeInfo().Assembly);

            return resourceManager.GetString(key, ci);
        }
    }
}
