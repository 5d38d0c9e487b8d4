/*
 * A reusable tile control whose bindable text properties copy each new value straight into a named
 * label or the mode button defined in its XAML. Its three buttons' click handlers re-raise their
 * clicks as the PlusEvent, MinusEvent and ModeEvent events, with the tile itself as sender. Key is
 * a plain property stored alongside the tile.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using obsaTec.Styles;

namespace obsaTec.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TileViewWithButtons : ContentView
    {
        /// <summary>
        /// The changed callback writes the new text into the XAML label. It only runs when the
        /// value actually changes, so the label keeps its XAML text until a different string is
        /// set.
        /// </summary>
        public static readonly BindableProperty NameLabelTextProperty = BindableProperty.Create(
            "NameLabelText", typeof(string), typeof(TileViewWithButtons), string.Empty, BindingMode.OneWay,
            null, (bindable, oldValue, newValue) =>
            {
                (bindable as TileViewWithButtons).nameLabel.Text = (string)newValue;
            }, null, null, null);

        /// <summary>
        /// Follows the same pattern as NameLabelTextProperty, targeting the current-temperature
        /// label.
        /// </summary>
        public static readonly BindableProperty CurrTempLabelTextProperty = BindableProperty.Create(
            "CurrTempLabelText", typeof(string), typeof(TileViewWithButtons), string.Empty, BindingMode.OneWay,
            null, (bindable, oldValue, newValue) =>
            {
                (bindable as TileViewWithButtons).currTempLabel.Text = (string)newValue;
            }, null, null, null);

        public static readonly BindableProperty KeepTempLabelTextProperty = BindableProperty.Create(
            "KeepTempLabelText", typeof(string), typeof(TileViewWithButtons), string.Empty, BindingMode.OneWay,
            null, (bindable, oldValue, newValue) =>
            {
                (bindable as TileViewWithButtons).keepTempLabel.Text = (string)newValue;
            }, null, null, null);

        public static readonly BindableProperty TypeLabelTextProperty = BindableProperty.Create(
            "TypeLabelText", typeof(string), typeof(TileViewWithButtons), string.Empty, BindingMode.OneWay,
            null, (bindable, oldValue, newValue) =>
            {
                (bindable as TileViewWithButtons).typeLabel.Text = (string)newValue;
            }, null, null, null);

        /// <summary>
        /// Drives the mode button's caption rather than a label; otherwise it behaves like the
        /// label properties above.
        /// </summary>
        public static readonly BindableProperty BtnModeTextProperty = BindableProperty.Create(
            "BtnModeText", typeof(string), typeof(TileViewWithButtons), string.Empty, BindingMode.OneWay,
            null, (bindable, oldValue, newValue) =>
            {
                (bindable as TileViewWithButtons).btnMode.Text = (string)newValue;
            }, null, null, null);

        /// <summary>
        /// Not backed by a BindableProperty, so it cannot be a binding target. An event handler can
        /// read it from the tile it receives as sender.
        /// </summary>
        public string Key { get; set; }
        public string NameLabelText
        {
            get { return (string)GetValue(NameLabelTextProperty); }
            set { SetValue(NameLabelTextProperty, value); }
        }

        public string CurrTempLabelText
        {
            get { return (string)GetValue(CurrTempLabelTextProperty); }
            set { SetValue(CurrTempLabelTextProperty, value); }
        }

        public string KeepTempLabelText
        {
            get { return (string)GetValue(KeepTempLabelTextProperty); }
            set { SetValue(KeepTempLabelTextProperty, value); }
        }

        public string TypeLabelText
        {
            get { return (string)GetValue(TypeLabelTextProperty); }
            set { SetValue(TypeLabelTextProperty, value); }
        }

        public string BtnModeText
        {
            get { return (string)GetValue(BtnModeTextProperty); }
            set { SetValue(BtnModeTextProperty, value); }
        }
        public event EventHandler PlusEvent;

        public event EventHandler MinusEvent;

        public event EventHandler ModeEvent;

        /// <summary>
        /// The named label and button fields are null until InitializeComponent runs, so the
        /// property callbacks above depend on it having completed.
        /// </summary>
        public TileViewWithButtons()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The handler is wired to the button in the XAML. It re-raises the click with this tile as
        /// sender instead of the button, and does nothing when no handler is subscribed.
        /// </summary>
        private void PlusButtonClicked(object sender, EventArgs e)
        {
            PlusEvent?.Invoke(this, new EventArgs());
        }

        private void MinusButtonClicked(object sender, EventArgs e)
        {
            MinusEvent?.Invoke(this, new EventArgs());
        }
        private void ModeButtonClicked(object sender, EventArgs e)
        {
            ModeEvent?.Invoke(this, new EventArgs());
        }
    }
}
