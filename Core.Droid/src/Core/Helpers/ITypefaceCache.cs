/*
 * Contract for caching Android Typeface objects under string keys.
 */
using Android.Graphics;

namespace Core.Helpers
{
    public interface ITypefaceCache
    {
        void StoreTypeface(string key, Typeface typeface);
        void RemoveTypeface(string key);
        Typeface RetrieveTypeface(string key);
    }
}
