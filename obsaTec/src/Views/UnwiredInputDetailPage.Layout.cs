/*
 * Builds a scrolling input-settings form in code, two-way binding its checkboxes and entries to
 * the binding context.
 */
using Acr.UserDialogs;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Core;
using Core.Views;

using CheckBox = Core.Views.CheckBox;

namespace obsaTec.Views
{
    public partial class UnwiredInputDetailPage : BasicObsaTecPage
    {
        UnwiredInputDetailPage BrowseItemsPage;
        /// <summary>
        /// Holds the type picker, whose items and selection both pass through the
        /// InputTypeEnumConverter.
        /// </summary>
        ExtendedPicker picker;

        private void InitializeComponent()
        {
            string Translate(string key) =>
                (string)((IMarkupExtension)new TranslateCommon { Text = key }).ProvideValue(null);

            ExtendedLabel Caption(string key) => new ExtendedLabel { Text = Translate(key) };

            StackLayout Row(params View[] views)
            {
                var row = new StackLayout { Orientation = StackOrientation.Horizontal };
                foreach (var view in views)
                    row.Children.Add(view);
                return row;
            }

            CheckBox Check(string path, double width = -1, double height = -1)
            {
                var box = new CheckBox();
                box.SetBinding(CheckBox.IsCheckedProperty, new Binding(path, BindingMode.TwoWay));
                if (width > 0)
                    box.WidthRequest = width;
                if (height > 0)
                    box.HeightRequest = height;
                return box;
            }

            ExtendedEntry Field(string path, double width = -1)
            {
                var entry = new ExtendedEntry();
                if (width > 0)
                    entry.WidthRequest = width;
                entry.SetBinding(Entry.TextProperty, new Binding(path, BindingMode.TwoWay));
                return entry;
            }

            StackLayout NumberRow(string prefix)
            {
                var row = new StackLayout { Orientation = StackOrientation.Horizontal };
                for (var number = 1; number <= 8; number++)
                {
                    var cell = new StackLayout();
                    cell.Children.Add(new ExtendedLabel { Text = number.ToString() });
                    cell.Children.Add(Check(prefix + number, 25, 25));
                    row.Children.Add(cell);
                }
                return row;
            }

            StackLayout ExitRow(string key, string path)
            {
                var timePicker = new ExtendedTimePicker();
                timePicker.SetBinding(ExtendedTimePicker.SelectedTimeProperty, new Binding(path));
                return Row(Caption(key), timePicker);
            }

            StackLayout OutputRow(string suffix)
            {
                var options = new StackLayout();
                options.Children.Add(Row(Caption("OnWithoutDelay"), Check("IsOutputAlarmOnWithoutDelay" + suffix)));
                options.Children.Add(Row(Caption("AlwaysOn"), Check("IsOutputOnAlways" + suffix)));
                return Row(Check("IsOutputAlarmOn" + suffix), options);
            }

            var converter = new InputTypeEnumConverter();
            if (StyleId == null)
                StyleId = "BrowseItemsPage";
            BrowseItemsPage = this;
            Resources = new ResourceDictionary();
            Resources.Add("Conv", converter);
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

            var activateLabel = Caption("ActivateInput");
            activateLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            content.Children.Add(Row(activateLabel, Check("ActivateInputOn", 50)));

            content.Children.Add(Caption("SensorName"));
            content.Children.Add(Field("Name"));
            content.Children.Add(Caption("AlertStateNameWithDetails"));
            content.Children.Add(Field("AlarmStateName"));
            content.Children.Add(Caption("NormStateName"));
            content.Children.Add(Field("NormStateName"));
            content.Children.Add(Caption("InputType"));

            var typePicker = new ExtendedPicker();
            if (typePicker.StyleId == null)
                typePicker.StyleId = "picker";
            picker = typePicker;
            typePicker.SetBinding(Picker.ItemsSourceProperty, new Binding("Types", converter: converter));
            typePicker.SetBinding(Picker.SelectedItemProperty, new Binding("CurrentType", converter: converter));
            content.Children.Add(typePicker);

            content.Children.Add(Row(Caption("StartDelay"), Field("StartDelay", 50), Caption("Seconds")));
            content.Children.Add(Row(Caption("StopDelay"), Field("StopDelay", 50), Caption("Seconds")));
            content.Children.Add(Row(Caption("ControlInput24"), Check("ControlInput24", 50)));
            content.Children.Add(Row(Caption("Autotake"), Check("Autotake", 50)));

            content.Children.Add(Caption("AlarmActions"));
            content.Children.Add(Caption("SendSMSOnNumber"));
            content.Children.Add(NumberRow("SendSMSOnNumber"));

            var mmsLabel = new ExtendedLabel();
            mmsLabel.SetBinding(Label.TextProperty, new Binding("SendMMSOnNumber"));
            content.Children.Add(mmsLabel);
            content.Children.Add(NumberRow("SendMMSOnNumber"));

            content.Children.Add(Row(Caption("SendMMSOnEmail"), Check("SendMMSOnEmail", 50)));

            content.Children.Add(Caption("VoiceCallOnNumber"));
            content.Children.Add(NumberRow("VoiceCallOnNumber"));

            content.Children.Add(Row(Caption("UseRecordInCall"), Check("UseRecordInCall")));
            content.Children.Add(Row(Caption("UseRecordAlarm"), Check("UseRecordAlarm")));
            content.Children.Add(Row(Caption("VideoCall"), Check("VideoCall")));
            content.Children.Add(Row(Caption("SendAlarmOnServer"), Check("SendAlarmOnServer")));
            content.Children.Add(Row(Caption("SendSMSIfServerUnavailable"), Check("SendSMSIfServerUnavailable")));
            content.Children.Add(NumberRow("SendSmsIfServerUnavailablePhone"));

            content.Children.Add(Caption("SaveToSD"));
            content.Children.Add(Row(Caption("Photo"), Field("PhotoQuantity"), Caption("Quantity"), Check("PhotoSaveToSD", 50)));
            content.Children.Add(Row(Caption("Video"), new ExtendedTimePicker(), Check("VideoSaveToSD")));

            content.Children.Add(Caption("OnExit"));
            content.Children.Add(ExitRow("Exit1", "Time1"));
            content.Children.Add(OutputRow("1"));
            content.Children.Add(ExitRow("Exit2", "Time2"));
            content.Children.Add(OutputRow("2"));
            content.Children.Add(ExitRow("Exit3", "Time3"));
            content.Children.Add(OutputRow("3"));
            content.Children.Add(ExitRow("Exit4", "Time4"));
            content.Children.Add(OutputRow("4"));

            var scroll = new ScrollView { Content = content };
            SetValue(BasicObsaTecPage.ChildContentProperty, scroll);
        }
    }
}
