using System;
using Xamarin.Forms;

namespace Core.Views
{
    /// <summary>
    /// Position as a row and section pair. Both are plain ints with no range check.
    /// </summary>
    public class ItemPosition
    {
        public Int32 Row { get; set; }

        public Int32 Section { get; set; }
    }

    public class ExtendedListView : ListView
    {
        #region Constructor

        /// <summary>
        /// RetainElement keeps one cell per item instead of recycling cells. Cell state survives
        /// scrolling, but long lists use more memory.
        /// </summary>
        public ExtendedListView() : base(ListViewCachingStrategy.RetainElement)
        {
            // Subscribes to its own ItemSelected so the selection rules below apply to every
            // instance.
            ItemSelected += ExtendedListView_ItemSelected;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Bindable property for property DisableScroll
        /// </summary>
        public static readonly BindableProperty DisableScrollProperty =
            BindableProperty.Create<ExtendedListView, Boolean>(x => x.DisableScroll, false);

        /// <summary>
        /// Should disable list view scroll.
        /// </summary>
        /// <value><c>true</c> if disable scroll; otherwise, <c>false</c>.</value>
        public Boolean DisableScroll
        {
            get { return (Boolean)GetValue(DisableScrollProperty); }
            set { SetValue(DisableScrollProperty, value); }
        }

        /// <summary>
        /// Bindable property for property DisableSelection
        /// </summary>
        public static readonly BindableProperty DisableSelectionProperty =
            BindableProperty.Create<ExtendedListView, Boolean>(x => x.DisableSelection, false);

        /// <summary>
        /// Should disable list view selection.
        /// </summary>
        /// <value><c>true</c> if disable selection; otherwise, <c>false</c>.</value>
        public Boolean DisableSelection
        {
            get { return (Boolean)GetValue(DisableSelectionProperty); }
            set { SetValue(DisableSelectionProperty, value); }
        }

        /// <summary>
        /// Bindable property for property SelectedColor
        /// </summary>
        public static readonly BindableProperty SelectedColorProperty =
            BindableProperty.Create<ExtendedListView, Color>(x => x.SelectedColor, Color.Transparent);

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        /// <summary>
        /// Bindable property for property Message
        /// </summary>
        public static readonly BindableProperty MessageProperty =
            BindableProperty.Create<ExtendedListView, String>(x => x.Message, String.Empty);

        /// <summary>
        /// Message on footer when the listview is empty.
        /// </summary>
        /// <value>The message.</value>
        public String Message
        {
            get { return (String)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        /// <summary>
        /// Bindable property for property FilterText
        /// </summary>
        public static readonly BindableProperty FilterTextProperty =
            BindableProperty.Create<ExtendedListView, String>(x => x.FilterText, String.Empty);

        /// <summary>
        /// Filters the text.
        /// </summary>
        /// <value>The filter text.</value>
        public String FilterText
        {
            get { return (String)GetValue(FilterTextProperty); }
            set { SetValue(FilterTextProperty, value); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Forwards to RendererMoveItem, which must be assigned from outside this class; when it is
        /// unset, the call does nothing. Indices are passed on unchecked, in the order from
        /// section, from row, to section, to row.
        /// </summary>
        public void MoveItem(Int32 fromSection, Int32 fromRow, Int32 toSection, Int32 toRow)
        {
            if (RendererMoveItem != null)
            {
                RendererMoveItem(fromSection, fromRow, toSection, toRow);
            }
        }

        /// <summary>
        /// Forwards to RendererUpdating, and does nothing when that is unset.
        /// </summary>
        public void Updating(Boolean updating)
        {
            if (RendererUpdating != null)
            {
                RendererUpdating(updating);
            }
        }

        #endregion

        #region Custom Interface Implementation

        public Action<Int32, Int32, Int32, Int32> RendererMoveItem { get; set; }

        public Action<Boolean> RendererUpdating { get; set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Clearing SelectedItem raises ItemSelected again with a null item, and the null check
        /// stops that from looping. Selection is cleared when DisableSelection is true or
        /// SelectedColor is anything but Transparent. In either case the list never keeps a
        /// selected item.
        /// </summary>
        void ExtendedListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                if (DisableSelection || SelectedColor != Color.Transparent)
                {
                    SelectedItem = null;
                }
            }
        }

        #endregion
    }
}
