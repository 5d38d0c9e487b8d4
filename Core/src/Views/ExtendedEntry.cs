/*
 * Extends the Xamarin.Forms Entry with bindable properties for input behaviour (maximum length,
 * return-key kind, auto-capitalisation, spellcheck and clear-button switches), border and corner
 * styling, an image name and a reference to a next control. It also adds left and right swipe
 * notifications. Every property wrapper goes through GetValue and SetValue, so bindings, styles
 * and code share one value store. Swipes reach subscribers only through the internal OnLeftSwipe
 * and OnRightSwipe methods, which forward the event args but report this entry as the sender.
 */
using System;
using Xamarin.Forms;

namespace Core.Views
{
    public class ExtendedEntry : Entry
    {
        #region attributes

        /// <summary>
        /// These are public delegate fields, not events, so outside code can replace all handlers
        /// with = or invoke them directly, as well as subscribe with +=.
        /// </summary>
        public EventHandler LeftSwipe;
        public EventHandler RightSwipe;

        /// <summary>
        /// The default of int.MaxValue leaves length effectively uncapped until a smaller value is
        /// set.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create("MaxLength", typeof(int), typeof(ExtendedEntry), int.MaxValue);
        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        /// <summary>
        /// Views.ReturnKeyType names the enum in Core.Views rather than the property of the same
        /// name, and the default is Next.
        /// </summary>
        public static readonly BindableProperty ReturnKeyTypeProperty = BindableProperty.Create("ReturnKeyType", typeof(ReturnKeyType), typeof(ExtendedEntry),Views.ReturnKeyType.Next);
        public ReturnKeyType ReturnKeyType
        {
            get { return (ReturnKeyType)GetValue(ReturnKeyTypeProperty); }
            set { SetValue(ReturnKeyTypeProperty, value); }
        }

        public static readonly BindableProperty AutoCapsProperty = BindableProperty.Create("AutoCaps", typeof(AutoCapitalizationType), typeof(ExtendedEntry), AutoCapitalizationType.None);
        public AutoCapitalizationType AutoCaps
        {
            get { return (AutoCapitalizationType)GetValue(AutoCapsProperty); }
            set { SetValue(AutoCapsProperty, value); }
        }

        /// <summary>
        /// Both this flag and the clear-button flag default to false, so spellcheck and the clear
        /// button stay on unless a caller turns them off.
        /// </summary>
        public static readonly BindableProperty DisableSpellcheckProperty = BindableProperty.Create("DisableSpellcheck", typeof(bool), typeof(ExtendedEntry), false);
        public bool DisableSpellcheck
        {
            get { return (bool)GetValue(DisableSpellcheckProperty); }
            set { SetValue(DisableSpellcheckProperty, value); }
        }

        public static readonly BindableProperty DisableClearButtonProperty = BindableProperty.Create("DisableClearButton", typeof(bool), typeof(ExtendedEntry), false);
        public bool DisableClearButton
        {
            get { return (bool)GetValue(DisableClearButtonProperty); }
            set { SetValue(DisableClearButtonProperty, value); }
        }

        /// <summary>
        /// This is registered under the name EntryCornerRadius with Entry as the declaring type,
        /// but code reaches it through BorderRadius. The change callback writes each new value back
        /// through BorderRadius.
        /// </summary>
        public static readonly BindableProperty EntryCornerRadiusProperty = BindableProperty.Create("EntryCornerRadius", typeof(int), typeof(Entry), 0, BindingMode.OneWay,
           propertyChanged: (bindable, oldValue, newValue) =>
           {
               (bindable as ExtendedEntry).BorderRadius = (int)newValue;
           });
        public int BorderRadius
        {
            get { return (int)GetValue(EntryCornerRadiusProperty); }
            set { SetValue(EntryCornerRadiusProperty, value); }
        }

        public static readonly BindableProperty IsCornerCurveEnabledProperty = BindableProperty.Create("IsCornerCurveEnabled", typeof(bool), typeof(ExtendedEntry), false);
        public bool IsCornerCurveEnabled
        {
            get { return (bool)GetValue(IsCornerCurveEnabledProperty); }
            set { SetValue(IsCornerCurveEnabledProperty, value); }
        }

        public static readonly BindableProperty ImageProperty = BindableProperty.Create("Image", typeof(string), typeof(ExtendedEntry), "");
        public string Image
        {
            get { return (string)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, (string)value); }
        }

        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create("BorderColor", typeof(Color), typeof(ExtendedEntry), new Color());
        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, (Color)value); }
        }

        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create("BorderWidth", typeof(int), typeof(ExtendedEntry), 0);
        public int BorderWidth
        {
            get { return (int)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }

        /// <summary>
        /// Unlike the other boolean flags here, HasBorder defaults to true, so the border shows
        /// unless it is disabled.
        /// </summary>
        public static readonly BindableProperty HasBorderProperty = BindableProperty.Create("HasBorder", typeof(bool), typeof(ExtendedEntry), true);
        public bool HasBorder
        {
            get { return (bool)GetValue(HasBorderProperty); }
            set { SetValue(HasBorderProperty, value); }
        }

        /// <summary>
        /// Typed as object with a null default, so any value can be stored here and readers must
        /// cast it themselves.
        /// </summary>
        public static readonly BindableProperty NextControlProperty = BindableProperty.Create("NextControl", typeof(System.Object), typeof(ExtendedEntry), null);
        public System.Object NextControl
        {
            get { return GetValue(NextControlProperty); }
            set { SetValue(NextControlProperty, value); }
        }
        #endregion

        #region methods
        /// <summary>
        /// Copying the delegate into a local before the null check keeps a handler removed on
        /// another thread from causing a null call. The incoming sender is dropped and this entry
        /// is passed instead.
        /// </summary>
        internal void OnLeftSwipe (object sender, EventArgs e) {
            var handler = LeftSwipe;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// This mirrors OnLeftSwipe for the right-swipe delegate, with the same local copy and
        /// sender replacement.
        /// </summary>
        internal void OnRightSwipe(object sender, EventArgs e)
        {
            var handler = RightSwipe;
            if (handler != null)
                handler(this, e);
        }
        #endregion

    }

    
}
