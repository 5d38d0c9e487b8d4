/*
 * Adds a bindable EnableSwipe flag to the master-detail page; it defaults to true and is only
 * stored here, since nothing in this class reads it.
 */
using Xamarin.Forms;

namespace Core.Views
{
    public class ExtendedMasterDetailPage : MasterDetailPage
    {
        public ExtendedMasterDetailPage()
        {
        }

        /// <summary>
        /// Bindable property for property EnableSwipe
        /// </summary>
        public static readonly BindableProperty EnableSwipeProperty =
            BindableProperty.Create(nameof(EnableSwipe), typeof(bool), typeof(ExtendedMasterDetailPage), defaultValue: true);

        public bool EnableSwipe
        {
            get { return (bool)GetValue(EnableSwipeProperty); }
            set { SetValue(EnableSwipeProperty, value); }
        }
    }
}
