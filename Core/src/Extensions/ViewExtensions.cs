/*
 * Walks up an element's Parent chain and returns the nearest ancestor that is a Page, or null when
 * the element is null or has no Page ancestor.
 */
using Xamarin.Forms;

namespace Core.Extensions {
    public static class ViewExtensions {
        public static Page GetParentPage (this VisualElement element) {
            if (element != null) {
                var parent = element.Parent;

                while (parent != null) {
                    if (parent is Page)
                        return parent as Page;

                    parent = parent.Parent;
                }
            }

            return null;
        }
    }
}
