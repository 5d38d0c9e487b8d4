/*
 * A process-wide cache of Android typefaces keyed by font family, each loaded from
 * "fonts/{family}.ttf" in the app assets. Callers get typefaces through GetTypeFaceForFontFamily,
 * which can load and add a family on a miss, or through AddItem directly. FontFaceInfo pairs a
 * typeface with its cache item and builds a CustomTypefaceSpan from them.
 */
using System.Collections.Generic;
using System.Linq;

using Android.Graphics;
using Android.App;
using Xamarin.Forms;

namespace Core.Droid
{
    /// <summary>
    /// Font cache, Type Face cache and Span cache
    /// </summary>
    public class FontCache
    {
        private static FontCache _instance;

        public static FontCache Instance
        {
            get
            {
                // The single instance is created on first access and shared by every caller
                // afterwards.
                if (_instance == null)
                {
                    _instance = new FontCache();
                }

                return _instance;
            }
        }

        private List<FontTypefaceCacheItem> _items = new List<FontTypefaceCacheItem>();

        /// <summary>
        /// A protected constructor means instances come only from Instance or from subclasses.
        /// </summary>
        protected FontCache()
        {


        }
        /// <summary>
        /// Returns the live list, so changes made by callers change the cache itself.
        /// </summary>
        public List<FontTypefaceCacheItem> Items
        {
            get { return _items; }
        }

        public FontTypefaceCacheItem this[string fontFamily]
        {
            get
            {
                // Null or empty families return null; otherwise the first item whose family
                // matches exactly, compared case-sensitively, is returned.
                if (!string.IsNullOrEmpty(fontFamily))
                {
                    return _items.FirstOrDefault(i => i.FontFamily == fontFamily);
                }
                return null;
            }
        }

        public FontTypefaceCacheItem AddItem(FontTypefaceCacheItem item, FontAttributes attribute)
        {
            // Null items, or items with no family, are returned unchanged and are not cached.
            if (item == null || string.IsNullOrEmpty(item.FontFamily))
                return item;

            var fontFamily = item.FontFamily;
            var existing = this[fontFamily];
            // Only a family not yet cached triggers a font load. For an existing family, the
            // cached item is returned, the passed item is discarded and its attribute is not
            // applied.
            if (existing == null)
            {
                Typeface tf = Typeface.CreateFromAsset(global::Android.App.Application.Context.Assets, "fonts/" + fontFamily + ".ttf");

                item.SetAttributeTypeface(attribute, tf);
                _items.Add(item);
            }

            return existing ?? item;
        }

        public FontTypefaceCacheItem AddItem(string fontFamily, FontAttributes attribute)
        {
            if (string.IsNullOrEmpty(fontFamily))
                return null;

            var item = AddItem(new FontTypefaceCacheItem(fontFamily), attribute);

            // When the returned item has no typeface for this attribute, it is loaded from the
            // same "fonts/{family}.ttf" asset.
            if (item != null && item.GetTypeface(attribute) == null)
            {
                item.SetAttributeTypeface(attribute
                                          , Typeface.CreateFromAsset(Xamarin.Forms.Forms.Context.Assets, "fonts/" + fontFamily + ".ttf"));
            }
            return item;
        }

        /// <summary>
        /// Removes by item equality and reports whether anything was removed.
        /// </summary>
        public bool RemoveItem(FontTypefaceCacheItem item)
        {
            return _items.Remove(item);
        }



        public Typeface GetTypeFaceForFontFamily(string fontFamily, FontAttributes attribute, bool addNewIfNotFound)
        {
            var item = this[fontFamily];

            // On a miss with addNewIfNotFound false, the method returns null without loading
            // anything.
            if (item == null)
            {
                if (addNewIfNotFound)
                    item = AddItem(fontFamily, attribute);
            }

            if (item == null)
                return null;

            // A cached family can still return null for an attribute that has not been loaded,
            // since only the string AddItem overload fills in missing attributes.
            return item.GetTypeface(attribute);
        }

    }


    /// <summary>
    /// Holds one typeface, its attribute and the cache item it belongs to.
    /// </summary>
    public class FontFaceInfo
    {
        FontAttributes _attribute;
        Typeface _typeFace;
        FontTypefaceCacheItem _parentItem;

        public FontFaceInfo()
        {

        }

        public FontFaceInfo(FontTypefaceCacheItem parentItem, Typeface typeFace)
        {
            _parentItem = parentItem;
            _typeFace = typeFace;
        }

        public FontTypefaceCacheItem ParentItem
        {
            get
            {
                return _parentItem;
            }
            set
            {
                _parentItem = value;
            }
        }

        public FontAttributes Attribute
        {
            get
            {
                return _attribute;
            }
            set
            {
                _attribute = value;
            }
        }

        public Typeface TypeFace
        {
            get
            {
                return _typeFace;
            }
            set
            {
                _typeFace = value;
            }
        }

        public CustomTypefaceSpan SpanTypeFace
        {
            get
            {
                // A new span is built on every read; it stays null until both the typeface and the
                // parent item are set.
                if (_typeFace != null && _parentItem != null)
                {
                    return new CustomTypefaceSpan(_parentItem.FontFamily, _typeFace);
                }

                return null;
            }
        }

    }
}
