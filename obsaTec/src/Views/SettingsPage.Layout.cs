/*
 * Builds the settings page's visual tree in code, binding each control to view-model properties
 * and commands by path name. Password, SIM, phone, sensor and round-the-clock switch rows are
 * stacked in one scrollable list. That list sits over a rounded, translucent BoxView in a Grid,
 * which becomes the page's child content. Static helpers build the repeated separators, buttons,
 * toggles and rows.
 */
using Acr.UserDialogs;
using Core;
using Core.Views;
using obsaTec.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using AppColors = obsaTec.Styles.Colors;
using AppStyles = obsaTec.Styles.Styles;
using CheckBox = Core.Views.CheckBox;

namespace obsaTec.Views
{
    public partial class SettingsPage : BasicObsaTecPage
    {
        /// <summary>
        /// Kept as a field, unlike the other rows; it is visible only when the bound IsAndroid is
        /// true.
        /// </summary>
        StackLayout SimChooser;

        /// <summary>
        /// Replaces XAML-generated setup, so all layout, styling and bindings live here; nothing
        /// shows until the final SetValue.
        /// </summary>
        private void InitializeComponent()
        {
            IsMenuPage = true;
            Title = Translate("Settings");
            BackgroundImage = "ExperimentBack_Main.png";

            var background = new BoxView
            {
                CornerRadius = new CornerRadius(0, 0, 20, 20),
                BackgroundColor = new Color(1, 1, 1, 1),
                Opacity = 0.93,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(15, 0, 15, 15)
            };

            var header = new StackLayout
            {
                Padding = new Thickness(20, 15, 20, 10),
                Children =
                {
                    new ExtendedImage
                    {
                        Source = "NewTitleBlack.png",
                        HorizontalOptions = LayoutOptions.Center
                    }
                }
            };

            // Password
            var usePasswordCheckBox = new CheckBox
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            usePasswordCheckBox.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsUsePassword", BindingMode.TwoWay));
            usePasswordCheckBox.SetBinding(CheckBox.CommandProperty, "SwitchPassCommand");

            var usePasswordRow = new StackLayout
            {
                Margin = Device.RuntimePlatform == Device.iOS ? new Thickness(20, 25, 0, 0) : new Thickness(0, 25, 0, 0),
                Padding = new Thickness(0, 0, 5, 0),
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    usePasswordCheckBox,
                    new ExtendedLabel
                    {
                        Text = Translate("UsePassword"),
                        FontSize = 17,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Start,
                        Style = AppStyles.RegularLabelStyle
                    }
                }
            };

            var changePasswordLabel = new ExtendedLabel
            {
                Margin = new Thickness(20, 0, 20, 0),
                Text = Translate("ChangePasswordForApp"),
                FontSize = 16,
                Style = AppStyles.RegularLabelStyle
            };

            var passwordEntry = new ExtendedEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Keyboard = Keyboard.Numeric
            };
            passwordEntry.SetBinding(Entry.TextProperty, new Binding("ChangePasswordForApp", BindingMode.TwoWay));

            var acceptPasswordButton = new ExtendedButton
            {
                Text = Translate("Accept"),
                Margin = new Thickness(10, 0, 0, 0),
                WidthRequest = 135,
                HorizontalOptions = LayoutOptions.End,
                Style = AppStyles.ExperimentButtonStyle
            };
            acceptPasswordButton.SetBinding(Button.CommandProperty, "ChangePasswordForAppBtn");
            acceptPasswordButton.SetBinding(VisualElement.IsEnabledProperty, "IsUsePassword");

            var changePasswordRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(20, 0, 20, 25),
                Children = { passwordEntry, acceptPasswordButton }
            };

            var passwordSeparator = CreateSeparator(new Thickness(20, 5, 20, 20));
            passwordSeparator.SetBinding(VisualElement.IsVisibleProperty, "IsAndroid");

            // SIM
            var chooseSimLabel = new ExtendedLabel
            {
                Text = Translate("ChooseSim"),
                FontSize = 18,
                Margin = new Thickness(20, 20, 20, 0),
                Style = AppStyles.RegularLabelStyle
            };
            chooseSimLabel.SetBinding(VisualElement.IsVisibleProperty, "IsAndroid");

            var simPicker = new ExtendedPicker
            {
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 42,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Style = AppStyles.LargePickerStyle
            };
            simPicker.SetBinding(Picker.ItemsSourceProperty, "SimInfo");
            simPicker.SetBinding(Picker.SelectedIndexProperty, new Binding("SelectedIndex", BindingMode.TwoWay));
            simPicker.SetValue(ExtendedPicker.TextLineBreakModeProperty, LineBreakMode.TailTruncation);

            SimChooser = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(20, 10, 20, 25),
                Children = { simPicker }
            };
            SimChooser.SetBinding(VisualElement.IsVisibleProperty, "IsAndroid");

            // Phones
            var phonePicker = new ExtendedPicker
            {
                Style = AppStyles.SettingsPickerStyle,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                ItemDisplayBinding = new Binding("Position")
            };
            phonePicker.SetBinding(Picker.ItemsSourceProperty, "GetPhones");
            phonePicker.SetBinding(Picker.SelectedItemProperty, "SelectedPhone");

            var phoneChoiceRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(20, 0, 20, 0),
                Children =
                {
                    new ExtendedLabel
                    {
                        Text = Translate("AddChangePhone"),
                        VerticalOptions = LayoutOptions.Center,
                        FontSize = 18,
                        Style = AppStyles.RegularLabelStyle
                    },
                    phonePicker
                }
            };

            var phoneEntry = new PhoneEntry { HorizontalOptions = LayoutOptions.FillAndExpand };
            phoneEntry.SetBinding(Entry.TextProperty, new Binding("PhoneNumber", BindingMode.TwoWay));

            var changePhoneButton = new ExtendedButton
            {
                Text = Translate("Change"),
                Margin = new Thickness(10, 0, 0, 0),
                WidthRequest = 135,
                HorizontalOptions = LayoutOptions.End,
                Style = AppStyles.ExperimentButtonStyle
            };
            changePhoneButton.SetBinding(Button.CommandProperty, "ChangePhomeNumberCommand");

            var changePhoneRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(20, 10, 20, 0),
                Children = { phoneEntry, changePhoneButton }
            };

            // Wired inputs
            var wiredInputPicker = new ExtendedPicker
            {
                Style = AppStyles.SettingsPickerStyle,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                ItemDisplayBinding = new Binding("Number")
            };
            wiredInputPicker.SetBinding(Picker.ItemsSourceProperty, "GetWiredInputs");
            wiredInputPicker.SetBinding(Picker.SelectedItemProperty, "SelectedWiredInput");

            var wiredInputRow = new StackLayout
            {
                Margin = new Thickness(0, 20, 0, 0),
                Padding = new Thickness(20, 0, 20, 0),
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new ExtendedLabel
                    {
                        Text = Translate("WiredInputNumber"),
                        VerticalOptions = LayoutOptions.Center,
                        FontSize = 18,
                        Style = AppStyles.RegularLabelStyle
                    },
                    wiredInputPicker
                }
            };

            // Unwired inputs
            var unwiredInputPicker = new ExtendedPicker
            {
                Style = AppStyles.SettingsPickerStyle,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                ItemDisplayBinding = new Binding("Number")
            };
            unwiredInputPicker.SetBinding(Picker.ItemsSourceProperty, "GetUnwiredInputs");
            unwiredInputPicker.SetBinding(Picker.SelectedItemProperty, "SelectedUnwiredInput");

            var unwiredInputRow = new StackLayout
            {
                Margin = new Thickness(0, 20, 0, 0),
                Padding = new Thickness(20, 0, 20, 0),
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new ExtendedLabel
                    {
                        Text = Translate("UnwiredInputNumber"),
                        VerticalOptions = LayoutOptions.Center,
                        FontSize = 16,
                        Style = AppStyles.RegularLabelStyle
                    },
                    unwiredInputPicker
                }
            };

            // Temperature sensors
            var termoSensorPicker = new ExtendedPicker
            {
                Style = AppStyles.SettingsPickerStyle,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                ItemDisplayBinding = new Binding("Number")
            };
            termoSensorPicker.SetBinding(Picker.ItemsSourceProperty, "GetTermoSensors");
            termoSensorPicker.SetBinding(Picker.SelectedItemProperty, "SelectedSensor");

            var termoSensorRow = new StackLayout
            {
                Margin = new Thickness(0, 20, 0, 0),
                Padding = new Thickness(20, 0, 20, 0),
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new ExtendedLabel
                    {
                        Text = Translate("TermoSensorNumber"),
                        VerticalOptions = LayoutOptions.Center,
                        FontSize = 18,
                        Style = AppStyles.RegularLabelStyle
                    },
                    termoSensorPicker
                }
            };

            // Round-the-clock control of wired inputs
            var input1Switch = CreateToggle("OnInput1");
            input1Switch.HorizontalOptions = LayoutOptions.End;
            var input2Switch = CreateToggle("OnInput2");
            input2Switch.HorizontalOptions = LayoutOptions.End;
            var input3Switch = CreateToggle("OnInput3");
            var input4Switch = CreateToggle("OnInput4");
            input4Switch.HorizontalOptions = LayoutOptions.End;

            var set24Button = new ExtendedButton
            {
                Text = Translate("Tune"),
                Margin = new Thickness(30, 20, 30, 0),
                Style = AppStyles.ExperimentButtonStyle
            };
            set24Button.SetBinding(Button.CommandProperty, "Set24Command");

            // Round-the-clock control of unwired inputs
            var unwiredInput6Switch = CreateToggle("OnUnwiredInput6");
            unwiredInput6Switch.VerticalOptions = LayoutOptions.Center;
            unwiredInput6Switch.HorizontalOptions = LayoutOptions.End;

            var setUnwired24Button = new ExtendedButton
            {
                Text = Translate("Tune"),
                Margin = new Thickness(30, 20, 30, 0),
                Style = AppStyles.ExperimentButtonStyle
            };
            setUnwired24Button.SetBinding(Button.CommandProperty, "SetUnwired24Command");

            var commonParametersButton = new ExtendedButton
            {
                Text = Translate("CommonParametersSettings"),
                Margin = new Thickness(30, 0, 30, 50),
                Style = AppStyles.ExperimentButtonStyle
            };
            commonParametersButton.SetBinding(Button.CommandProperty, "CommonParametersSettingsBtn");

            var control24Section = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(20, 0, 20, 0),
                Spacing = 30,
                Children =
                {
                    new ExtendedLabel
                    {
                        Text = Translate("Control24"),
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        FontSize = 18,
                        Style = AppStyles.RegularLabelStyle
                    },
                    CreateInputRow("Input1", input1Switch),
                    CreateInputRow("Input2", input2Switch),
                    CreateInputRow("Input3", input3Switch),
                    CreateInputRow("Input4", input4Switch),
                    set24Button,
                    new ExtendedLabel
                    {
                        Text = Translate("UnwiredControl24"),
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        FontSize = 16,
                        Style = AppStyles.RegularLabelStyle
                    },
                    CreateUnwiredInputRow("UnwiredInput1", CreateToggle("OnUnwiredInput1")),
                    CreateUnwiredInputRow("UnwiredInput2", CreateToggle("OnUnwiredInput2")),
                    CreateUnwiredInputRow("UnwiredInput3", CreateToggle("OnUnwiredInput3")),
                    CreateUnwiredInputRow("UnwiredInput4", CreateToggle("OnUnwiredInput4")),
                    CreateUnwiredInputRow("UnwiredInput5", CreateToggle("OnUnwiredInput5")),
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.Center,
                        Spacing = 20,
                        Children =
                        {
                            new ExtendedLabel
                            {
                                Text = Translate("UnwiredInput6"),
                                FontSize = 20,
                                LineBreakMode = LineBreakMode.WordWrap,
                                VerticalOptions = LayoutOptions.Center,
                                HorizontalOptions = LayoutOptions.StartAndExpand,
                                Style = AppStyles.RegularLabelStyle
                            },
                            unwiredInput6Switch
                        }
                    },
                    setUnwired24Button,
                    CreateSeparator(new Thickness(0, 5, 0, 20)),
                    commonParametersButton
                }
            };

            var settingsList = new StackLayout
            {
                Children =
                {
                    usePasswordRow,
                    changePasswordLabel,
                    changePasswordRow,
                    passwordSeparator,
                    chooseSimLabel,
                    SimChooser,
                    CreateSeparator(new Thickness(20, 5, 20, 20)),
                    phoneChoiceRow,
                    changePhoneRow,
                    CreateSeparator(new Thickness(20, 5, 20, 20)),
                    wiredInputRow,
                    CreateTuneSensorButton("WiredInput"),
                    CreateSeparator(new Thickness(20, 5, 20, 20)),
                    unwiredInputRow,
                    CreateTuneSensorButton("UnWiredInput"),
                    CreateSeparator(new Thickness(20, 25, 20, 20)),
                    termoSensorRow,
                    CreateTuneSensorButton("TermoSensor"),
                    CreateSeparator(new Thickness(20, 25, 20, 20)),
                    control24Section
                }
            };

            var content = new StackLayout
            {
                Spacing = 15,
                Children = { header, settingsList }
            };

            var contentHolder = new StackLayout
            {
                Margin = new Thickness(10, 0, 10, 25),
                Children = { new ScrollView { Content = content } }
            };

            var root = new Grid();
            root.Children.Add(background);
            root.Children.Add(contentHolder);

            SetValue(ChildContentProperty, root);
        }

        private static string Translate(string key)
        {
            // Uses the TranslateCommon markup extension directly, passing a null service provider,
            // and casts the result to string.
            return (string)((IMarkupExtension)new TranslateCommon { Text = key }).ProvideValue(null);
        }

        private static Separator CreateSeparator(Thickness margin)
        {
            return new Separator
            {
                Margin = margin,
                HeightRequest = 2,
                BackgroundColor = Color.White
            };
        }

        private static ExtendedButton CreateTuneSensorButton(string sensorKind)
        {
            var button = new ExtendedButton
            {
                Text = Translate("Tune"),
                CommandParameter = sensorKind,
                Margin = new Thickness(50, 15, 50, 0),
                Style = AppStyles.ExperimentButtonStyle
            };
            // CommandParameter carries the sensor kind, so the three tune buttons share one
            // TuneSensorBtn command.
            button.SetBinding(Button.CommandProperty, "TuneSensorBtn");
            return button;
        }

        private static Switch CreateToggle(string path)
        {
            var toggle = new Switch { OnColor = AppColors.MainLightedOrange };
            // TwoWay, so flipping the switch writes back to the named view-model property.
            toggle.SetBinding(Switch.IsToggledProperty, new Binding(path, BindingMode.TwoWay));
            return toggle;
        }

        private static StackLayout CreateInputRow(string titleKey, Switch toggle)
        {
            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 20,
                Children =
                {
                    new ExtendedLabel
                    {
                        // Stretches the label so it pushes the toggle to the row's right edge.
                        Text = Translate(titleKey),
                        FontSize = 28,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Style = AppStyles.RegularLabelStyle
                    },
                    toggle
                }
            };
        }

        private static StackLayout CreateUnwiredInputRow(string titleKey, Switch toggle)
        {
            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 20,
                Children =
                {
                    new ExtendedLabel
                    {
                        // Unlike wired rows, these are centered and wrap long titles.
                        Text = Translate(titleKey),
                        FontSize = 20,
                        VerticalOptions = LayoutOptions.Center,
                        LineBreakMode = LineBreakMode.WordWrap,
                        Style = AppStyles.RegularLabelStyle
                    },
                    toggle
                }
            };
        }
    }
}
