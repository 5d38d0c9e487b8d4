/*
 * A Button that behaves as a two-state check box. A click flips IsChecked and shows one of two
 * images for the new state. It then runs the bound Command. IsChecked is kept in step two-way with
 * an IsPresentOnMain value on the binding context. Whether the change comes from a click or from
 * the bound source, it passes through ChangeState, which picks the image.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Core.Views
{
    public class CheckBox : Button
    {
        #region BindableProperties to expose

        /// <summary>
        /// Registered under the name "IsPresentOnMain" and two-way by default. Whenever the value
        /// changes, the callback passes the new value to ChangeState so the image follows it.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create("IsPresentOnMain", typeof(bool), typeof(CheckBox), default(bool),
                BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var checkBox = (CheckBox) bindable;
                    checkBox.ChangeState((bool) newValue);
                });


        public static readonly BindableProperty CommandProperty = BindableProperty
            .Create("Command", typeof(ICommand), typeof(CheckBox), default(ICommand));


        /// <summary>
        /// Typed as string, one-way, with an empty change callback. FrameTapped reads it when it
        /// calls the command.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter",
            typeof(string), typeof(CheckBox), default(string), BindingMode.OneWay, null,
            (bindable, oldVal, newVal) =>
            {
            }, null, null, null);

        #endregion

        public CheckBox()
        {
            Clicked += CheckBoxChanged;
            // Binds IsChecked to the binding context's IsPresentOnMain, so a click writes the new
            // state back to that source.
            SetBinding(IsCheckedProperty, new Binding("IsPresentOnMain", BindingMode.TwoWay));
            BackgroundColor = Color.Transparent;
            // Picks the starting image from whatever IsChecked holds now. Any later change of the
            // value goes through ChangeState instead.
            if (IsChecked)
            {
                Image = "CheckboxONBlack";
            }
            else
            {
                Image = "CheckboxOFFBlack";
            }
        }

        private void CheckBoxChanged(object sender, EventArgs e)
        {
            // The state flips before the command runs, so the command sees the new IsChecked
            // value.
            ChangeState(!IsChecked);
            FrameTapped(sender, e);
        }

        public bool IsChecked
        {
            get => (bool) GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        private void ChangeState(bool value)
        {
            // When the value differs, this raises the property-changed callback, which calls
            // ChangeState again with the same value. Setting an unchanged value raises no further
            // change, so the nesting stops after one level.
            IsChecked = value;
            if (IsChecked == true)
            {
                Image = "CheckboxONBlack";
            }
            else
            {
                Image = "CheckboxOFFBlack";
            }
        }

        public ICommand Command
        {
            get => (ICommand) GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public string CommandParameter
        {
            get => (string) GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }


        protected void FrameTapped(object sender, EventArgs args)
        {
            var command = Command;
            if (command != null)
            {
                // The parameter is tried first and null second. For example, a command that
                // refuses "x" but accepts null still runs, with null. If neither is accepted,
                // nothing runs.
                if (command.CanExecute(CommandParameter))
                {
                    command.Execute(CommandParameter);
                    return;
                }

                if (command.CanExecute(null))
                {
                    command.Execute(null);
                }
            }
        }
    }
}
