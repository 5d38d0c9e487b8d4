/*
 * Builds the page in code as one scrolling column of translated labels and bound controls, with
 * binding paths made by appending numbers to a shared prefix.
 */
using obsaTec.Models;
using System.Globalization;
using Core;
using Core.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using CheckBox = Core.Views.CheckBox;

namespace obsaTec.Views
{
    public partial class WiredInputDetailsPage : BasicObsaTecPage
    {
        WiredInputDetailsPage BrowseItemsPage;
        /// <summary>
        /// The input-type picker, whose items and selection both pass through the page's enum
        /// converter.
        /// </summary>
        ExtendedPicker picker;

        /// <summary>
        /// Builds the page in code; exits 1–4 append "1"–"4",
        /// and checkbox rows bind prefix plus 1–8.
        /// </summary>
        private void InitializeComponent()
        {
            string Translate(string key) =>
                (string)((IMarkupExtension)new TranslateCommon { Text = key }).ProvideValue(null);

            ExtendedLabel TranslatedLabel(string key) => new ExtendedLabel { Text = Translate(key) };

            CheckBox BoundCheckBox(string path, double width = -1)
            {
                var checkBox = new CheckBox();
                checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding(path, BindingMode.TwoWay));
                if (width > 0)
                    checkBox.WidthRequest = width;
                return checkBox;
            }

            ExtendedEntry BoundEntry(string path, double width = -1)
            {
                var entry = new ExtendedEntry();
                if (width > 0)
                    entry.WidthRequest = width;
                entry.SetBinding(Entry.TextProperty, new Binding(path, BindingMode.TwoWay));
                return entry;
            }

            StackLayout Row(params View[] children)
            {
                var row = new StackLayout { Orientation = StackOrientation.Horizontal };
                foreach (var child in children)
                    row.Children.Add(child);
                return row;
            }

            StackLayout NumberedCheckBoxes(string pathPrefix)
            {
                var row = new StackLayout { Orientation = StackOrientation.Horizontal };
                for (int i = 1; i <= 8; i++)
                {
                    var number = i.ToString(CultureInfo.InvariantCulture);
                    var checkBox = BoundCheckBox(pathPrefix + number, 25);
                    checkBox.HeightRequest = 25;

                    var cell = new StackLayout();
                    cell.Children.Add(new ExtendedLabel { Text = number });
                    cell.Children.Add(checkBox);
                    row.Children.Add(cell);
                }
                return row;
            }

            void AddExit(StackLayout parent, string titleKey, string suffix)
            {
                var timePicker = new ExtendedTimePicker();
                timePicker.SetBinding(ExtendedTimePicker.SelectedTimeProperty, new Binding("Time" + suffix));
                parent.Children.Add(Row(TranslatedLabel(titleKey), timePicker));

                var options = new StackLayout();
                options.Children.Add(Row(TranslatedLabel("OnWithoutDelay"), BoundCheckBox("IsOutputAlarmOnWithoutDelay" + suffix)));
                options.Children.Add(Row(TranslatedLabel("AlwaysOn"), BoundCheckBox("IsOutputOnAlways" + suffix)));
                parent.Children.Add(Row(BoundCheckBox("IsOutputAlarmOn" + suffix), options));
            }

            var converter = new InputTypeEnumConverter();
            picker = new ExtendedPicker();

            var nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            ((INameScope)nameScope).RegisterName("BrowseItemsPage", this);
            if (StyleId == null)
                StyleId = "BrowseItemsPage";
            ((INameScope)nameScope).RegisterName("picker", picker);
            if (picker.StyleId == null)
                picker.StyleId = "picker";

            BrowseItemsPage = this;

            var resources = new ResourceDictionary();
            resources.Add("Conv", converter);
            Resources = resources;
            SetBinding(BasicObsaTecPage.TitleProperty, new Binding("Name"));

            var content = new StackLayout { Padding = new Thickness(15, 15, 15, 15) };

            var stateLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 150,
                VerticalTextAlignment = TextAlignment.End
            };
            stateLabel.SetBinding(Label.TextProperty, new Binding("CurrentStateName"));
            content.Children.Add(stateLabel);

            var numberLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 100
            };
            numberLabel.SetBinding(Label.TextProperty, new Binding("InputNumber"));
            content.Children.Add(numberLabel);

            content.Children.Add(new Separator());

            var activateLabel = TranslatedLabel("ActivateInput");
            activateLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            content.Children.Add(Row(activateLabel, BoundCheckBox("ActivateInputOn", 50)));

            content.Children.Add(TranslatedLabel("SensorName"));
            content.Children.Add(BoundEntry("Name"));
            content.Children.Add(TranslatedLabel("AlertStateNameWithDetails"));
            content.Children.Add(BoundEntry("AlarmStateName"));
            content.Children.Add(TranslatedLabel("NormStateName"));
            content.Children.Add(BoundEntry("NormStateName"));
            content.Children.Add(TranslatedLabel("InputType"));

            picker.SetBinding(Picker.ItemsSourceProperty, new Binding("Types", converter: converter));
            picker.SetBinding(Picker.SelectedItemProperty, new Binding("CurrentType", converter: converter));
            content.Children.Add(picker);

            content.Children.Add(Row(TranslatedLabel("StartDelay"), BoundEntry("StartDelay", 50), TranslatedLabel("Seconds")));
            content.Children.Add(Row(TranslatedLabel("StopDelay"), BoundEntry("StopDelay", 50), TranslatedLabel("Seconds")));
            content.Children.Add(Row(TranslatedLabel("ControlInput24"), BoundCheckBox("ControlInput24", 50)));
            content.Children.Add(Row(TranslatedLabel("Autotake"), BoundCheckBox("Autotake", 50)));

            content.Children.Add(TranslatedLabel("AlarmActions"));
            content.Children.Add(TranslatedLabel("SendSMSOnNumber"));
            content.Children.Add(NumberedCheckBoxes("SendSMSOnNumber"));

            var mmsLabel = new ExtendedLabel();
            mmsLabel.SetBinding(Label.TextProperty, new Binding("SendMMSOnNumber"));
            content.Children.Add(mmsLabel);
            content.Children.Add(NumberedCheckBoxes("SendMMSOnNumber"));

            content.Children.Add(Row(TranslatedLabel("SendMMSOnEmail"), BoundCheckBox("SendMMSOnEmail", 50)));

            content.Children.Add(TranslatedLabel("VoiceCallOnNumber"));
            content.Children.Add(NumberedCheckBoxes("VoiceCallOnNumber"));

            content.Children.Add(Row(TranslatedLabel("UseRecordInCall"), BoundCheckBox("UseRecordInCall")));
            content.Children.Add(Row(TranslatedLabel("UseRecordAlarm"), BoundCheckBox("UseRecordAlarm")));
            content.Children.Add(Row(TranslatedLabel("VideoCall"), BoundCheckBox("VideoCall")));
            content.Children.Add(Row(TranslatedLabel("SendAlarmOnServer"), BoundCheckBox("SendAlarmOnServer")));
            content.Children.Add(Row(TranslatedLabel("SendSMSIfServerUnavailable"), BoundCheckBox("SendSMSIfServerUnavailable")));
            content.Children.Add(NumberedCheckBoxes("SendSmsIfServerUnavailablePhone"));

            content.Children.Add(TranslatedLabel("SaveToSD"));
            content.Children.Add(Row(
                TranslatedLabel("Photo"),
                BoundEntry("PhotoQuantity"),
                TranslatedLabel("Quantity"),
                BoundCheckBox("PhotoSaveToSD", 50)));
            content.Children.Add(Row(
                TranslatedLabel("Video"),
                new ExtendedTimePicker(),
                BoundCheckBox("VideoSaveToSD")));

            content.Children.Add(TranslatedLabel("OnExit"));
            AddExit(content, "Exit1", "1");
            AddExit(content, "Exit2", "2");
            AddExit(content, "Exit3", "3");
            AddExit(content, "Exit4", "4");

            var scrollView = new ScrollView { Content = content };
            SetValue(BasicObsaTecPage.ChildContentProperty, scrollView);
        }
    }
}
