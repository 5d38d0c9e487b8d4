/*
 * Builds a bindable row from an icon and a label placed side by side in a transparent frame. The
 * constructor binds the icon's source and the label's text, color and height request to this
 * view's own bindable properties, so values set from XAML or a binding reach the children. Command
 * runs only through FrameTapped, which the frame's tap recognizer calls and which callers can also
 * call themselves.
 */
using System;
using System.Windows.Input;
using Core.Views;
using Xamarin.Forms;

namespace obsaTec.Views.Components
{
    /// <summary>
    /// A tappable row: an icon and a text in a frame; a tap on the frame runs Command with
    /// CommandParameter.
    /// </summary>
    public class SelectionView : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SelectionView), null);

        /// <summary>
        /// Color.Default leaves the label with its normal text color.
        /// </summary>
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SelectionView), Color.Default);

        public static readonly BindableProperty IconProperty =
            BindableProperty.Create(nameof(Icon), typeof(ImageSource), typeof(SelectionView), null);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SelectionView), null);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(SelectionView), null);

        /// <summary>
        /// The default is -1, which as the label's HeightRequest means no requested height, so the
        /// label sizes to its text until a value is set.
        /// </summary>
        public static readonly BindableProperty TextHeightProperty =
            BindableProperty.Create(nameof(TextHeight), typeof(int), typeof(SelectionView), -1);

        readonly Frame frame;

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public ImageSource Icon
        {
            get => (ImageSource)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public int TextHeight
        {
            get => (int)GetValue(TextHeightProperty);
            set => SetValue(TextHeightProperty, value);
        }

        public SelectionView()
        {
            var icon = new ExtendedImage { VerticalOptions = LayoutOptions.Center };
            // Each of these bindings uses this view as its source, not the BindingContext, so the
            // children follow the properties above whatever context the page passes down.
            icon.SetBinding(Image.SourceProperty, new Binding(nameof(Icon), source: this));

            var label = new ExtendedLabel { VerticalOptions = LayoutOptions.Center };
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            label.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
            label.SetBinding(HeightRequestProperty, new Binding(nameof(TextHeight), source: this));

            // The frame has a padding of 15 on the left and right and none above or below.
            frame = new Frame
            {
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(15, 0),
                Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { icon, label } }
            };
            // The recognizer sits on the frame, so a tap anywhere inside it, padding included,
            // counts.
            var tap = new TapGestureRecognizer();
            tap.Tapped += FrameTapped;
            frame.GestureRecognizers.Add(tap);
            Content = frame;
        }

        /// <summary>
        /// Returns the frame that holds the icon, the label and the tap recognizer.
        /// </summary>
        public Frame GetFrame()
        {
            return frame;
        }

        /// <summary>
        /// Nothing runs when Command is null or when CanExecute refuses the parameter.
        /// </summary>
        public void FrameTapped(object sender, EventArgs e)
        {
            if (Command != null && Command.CanExecute(CommandParameter))
                Command.Execute(CommandParameter);
        }
    }
}
