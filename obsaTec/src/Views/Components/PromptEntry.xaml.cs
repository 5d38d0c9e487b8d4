/*
 * Wraps an inner entry control, named entry, in a ContentView and exposes its settings as bindable
 * properties. Each property-changed callback copies the new value onto the inner entry. EntryValue
 * syncs both ways: typing raises TextChanged, which writes EntryValue, and setting EntryValue
 * writes entry.Text only when it differs, so the two never loop. SetFocus lets callers move focus
 * into the inner entry.
 */
using System;
using obsaTec.Styles;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Core.Helpers;
namespace obsaTec.Views.Components {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromptEntry : ContentView, IFocusable {
        /// <summary>
        /// No change callback is registered, so nothing in this class forwards Prompt to the inner
        /// entry.
        /// </summary>
        public static readonly BindableProperty PromptProperty =
            BindableProperty.Create(nameof(Prompt), typeof(string), typeof(PromptEntry), propertyChanged: null);

        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(PromptEntry), propertyChanged: PlaceHolderNumberPropertyChanged);

        public static readonly BindableProperty NextControlProperty =
            BindableProperty.Create(nameof(NextControl), typeof(object), typeof(PromptEntry), propertyChanged: NextControlChanged);

        public static readonly BindableProperty IsPasswordProperty =
            BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(PromptEntry), false, propertyChanged: PropertyNumberIspasswordChanged);

        public static readonly BindableProperty IsEntryEnabledProperty =
            BindableProperty.Create(nameof(IsEntryEnabled), typeof(bool), typeof(PromptEntry), true, propertyChanged: PropertyIsEntryEnabled);

        /// <summary>
        /// Defaults to TwoWay so a bound source receives what the user types, not just values
        /// pushed into the view.
        /// </summary>
        public static readonly BindableProperty EntryValueProperty =
            BindableProperty.Create(nameof(EntryValue), typeof(string), typeof(PromptEntry), null,
                BindingMode.TwoWay, propertyChanged: NumberPropertyChanged);

        public static readonly BindableProperty KeyboardProperty =
            BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(PromptEntry), Keyboard.Default, propertyChanged: PropertyChangedHandler);

        /// <summary>
        /// Runs after every keystroke, once EntryValue already holds the new text.
        /// </summary>
        public Action EntryTextChangedCallback { get; set; }

        public PromptEntry() {
            InitializeComponent();
            // Subscribed after InitializeComponent because the inner entry only exists once the
            // XAML has loaded.
            entry.TextChanged += Entry_TextChanged;
        }

        void Entry_TextChanged(object sender, TextChangedEventArgs e) {
            // Setting EntryValue fires NumberPropertyChanged, which finds entry.Text already equal
            // to the new text and skips the write, so this does not recurse.
            EntryValue = e.NewTextValue;
            EntryTextChangedCallback?.Invoke();
        }

        public string Prompt {
            get => (string)GetValue(PromptProperty);
            set => SetValue(PromptProperty, value);
        }

        public string Placeholder {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        public object NextControl {
            get => GetValue(NextControlProperty);
            set => SetValue(NextControlProperty, value);
        }

        public bool IsPassword {
            get => (bool)GetValue(IsPasswordProperty);
            set => SetValue(IsPasswordProperty, value);
        }

        public bool IsEntryEnabled {
            get => (bool)GetValue(IsEntryEnabledProperty);
            set => SetValue(IsEntryEnabledProperty, value);
        }

        public string EntryValue {
            get => (string)GetValue(EntryValueProperty);
            set => SetValue(EntryValueProperty, value);
        }

        public Keyboard Keyboard {
            get => (Keyboard)GetValue(KeyboardProperty);
            set => SetValue(KeyboardProperty, value);
        }

        public void SetFocus() => entry.Focus();

        /// <summary>
        /// Each callback below is registered on a property owned by PromptEntry, so bindable is
        /// always a PromptEntry and the as-cast does not yield null.
        /// </summary>
        static void PlaceHolderNumberPropertyChanged(BindableObject bindable, object oldVal, object newVal) {
            var view = bindable as PromptEntry;
            view.entry.Placeholder = (string)newVal;
        }

        static void NextControlChanged(BindableObject bindable, object oldVal, object newVal) {
            var view = bindable as PromptEntry;
            view.entry.NextControl = newVal;
        }

        static void PropertyNumberIspasswordChanged(BindableObject bindable, object oldVal, object newVal) {
            var view = bindable as PromptEntry;
            view.entry.IsPassword = (bool)newVal;
        }

        static void PropertyIsEntryEnabled(BindableObject bindable, object oldVal, object newVal) {
            var view = bindable as PromptEntry;
            view.entry.IsEnabled = (bool)newVal;
        }

        static void NumberPropertyChanged(BindableObject bindable, object oldVal, object newVal) {
            var entry = (bindable as PromptEntry).entry;

            // Treats null as "" only for the comparison. If EntryValue is set to null while the
            // entry shows "", nothing is written.
            var newString = newVal as string ?? "";

            if (entry.Text != newString) {
                // Writes the raw value, so a null EntryValue clears non-empty text by passing null
                // rather than "".
                entry.Text = (string)newVal;
            }
        }

        /// <summary>
        /// The as-cast turns any value that is not a Keyboard into null before it reaches the inner
        /// entry.
        /// </summary>
        static void PropertyChangedHandler(BindableObject bindable, object oldVal, object newVal) {
            var view = bindable as PromptEntry;
            (view.entry as InputView).Keyboard = newVal as Keyboard;
        }
    }
}
