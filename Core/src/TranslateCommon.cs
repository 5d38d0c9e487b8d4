using System;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core
{
    /// <summary>
    /// Looks texts up by key in the app's resource; XAML writes {core:TranslateCommon Key}.
    /// A key that the resource has no text for stands for itself.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateCommon : IMarkupExtension
    {
        static ResourceManager resources;

        public string Text { get; set; }

        public TranslateCommon()
        {
        }

        public static void SetResources(ResourceManager resourceManager)
        {
            resources = resourceManager;
        }

        public static string GetString(string key)
        {
            if (key == null)
                return null;

            string text = null;
            try
            {
                text = resources?.GetString(key);
            }
            catch (MissingManifestResourceException)
            {
            }
            return string.IsNullOrEmpty(text) ? key : text;
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return GetString(Text);
        }
    }
}
