/*
 * Pairs a text entry with a hidden list of suggestions. Each edit copies the entry's text into
 * SearchText and filters Suggestions again. Choosing a row writes the row's ToString into
 * SearchText, whose change handler puts it into the entry; that raises TextChanged, so the list is
 * filtered once more against the chosen text.
 */
using System;
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace obsaTec.Views.Components
{
    /// <summary>
    /// An entry that offers, below it, the suggestions that hold the typed text; a chosen
    /// suggestion becomes the text.
    /// </summary>
    public class AutoCompleteView : ContentView
    {
        public static readonly BindableProperty SuggestionsProperty =
            BindableProperty.Create(nameof(Suggestions), typeof(IEnumerable), typeof(AutoCompleteView), null);

        /// <summary>
        /// The change handler writes into the entry, so a SearchText set through a binding also
        /// reaches OnTextChanged and refilters whenever it differs from the entry's text.
        /// </summary>
        public static readonly BindableProperty SearchTextProperty =
            BindableProperty.Create(nameof(SearchText), typeof(string), typeof(AutoCompleteView), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((AutoCompleteView)bindable).SearchEntry.Text = (string)newValue);

        public static readonly BindableProperty SuggestionItemTemplateProperty =
            BindableProperty.Create(nameof(SuggestionItemTemplate), typeof(DataTemplate), typeof(AutoCompleteView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((AutoCompleteView)bindable).suggestionList.ItemTemplate = (DataTemplate)newValue);

        readonly ListView suggestionList;

        public Entry SearchEntry { get; }

        public IEnumerable Suggestions
        {
            get => (IEnumerable)GetValue(SuggestionsProperty);
            set => SetValue(SuggestionsProperty, value);
        }

        public string SearchText
        {
            get => (string)GetValue(SearchTextProperty);
            set => SetValue(SearchTextProperty, value);
        }

        public DataTemplate SuggestionItemTemplate
        {
            get => (DataTemplate)GetValue(SuggestionItemTemplateProperty);
            set => SetValue(SuggestionItemTemplateProperty, value);
        }

        public AutoCompleteView()
        {
            SearchEntry = new Entry();
            // The list stays hidden until a filter finds a match; HeightRequest fixes it at 160
            // however many rows it holds.
            suggestionList = new ListView { IsVisible = false, HeightRequest = 160 };
            SearchEntry.TextChanged += OnTextChanged;
            suggestionList.ItemSelected += OnSuggestionSelected;
            Content = new StackLayout { Spacing = 0, Children = { SearchEntry, suggestionList } };
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // This sets SearchText to the text the entry already holds, so the entry's Text does
            // not change and no further TextChanged is raised.
            SearchText = e.NewTextValue;
            var text = e.NewTextValue ?? "";
            // The match is a case-insensitive substring under the current culture, and a
            // suggestion equal to the text is left out. With Kitchen and Kitchen 2, typing kit
            // lists both; choosing Kitchen then leaves only Kitchen 2. Empty text or null
            // Suggestions gives no rows.
            var matches = text.Length == 0 || Suggestions == null
                ? new object[0]
                : Suggestions.Cast<object>().Where(s => s.ToString().IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0
                                                        && s.ToString() != text).ToArray();
            suggestionList.ItemsSource = matches;
            suggestionList.IsVisible = matches.Length > 0;
        }

        void OnSuggestionSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            SearchText = e.SelectedItem.ToString();
            // Clearing the selection lets the same row be chosen again; the null event that this
            // raises is skipped above.
            suggestionList.SelectedItem = null;
        }
    }
}
