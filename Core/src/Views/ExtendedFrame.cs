/*
 * Extends the platform frame with bindable settings for border radius, corner radius, list
 * membership and pressability, plus two hooks that other code can call. Each property keeps its
 * value in the bindable property system, so bindings, styles and direct setters all read and write
 * the same slot. OnRightSwipe passes a swipe on to a bound command, while OnTouchBegan only writes
 * a line to the console.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Core.Views
{
    public class ExtendedFrame : Frame
    {
        #region Properties

        /// <summary>
        /// Bindable property for property BorderRadius
        /// </summary>
        public static readonly BindableProperty BorderRadiusProperty =
            BindableProperty.Create(
                propertyName: nameof(BorderRadius),
                returnType: typeof(int),
                declaringType: typeof(ExtendedFrame),
                defaultValue: 5);

        /// <summary>
        /// Get and set the border radius.
        /// </summary>
        /// <value>The border radius.</value>
        public int BorderRadius
        {
            // The cast assumes an int was stored; the default here is 5, unlike CornerRadius,
            // whose default is 0.
            get { return (int)GetValue(BorderRadiusProperty); }
            set { SetValue(BorderRadiusProperty, value); }
        }

        /// <summary>
        /// Bindable property for property SwipeRightCommandProperty
        /// </summary>
        public static readonly BindableProperty SwipeRightCommandProperty =
            BindableProperty.Create(propertyName: nameof(SwipeRightCommand),
                                    returnType: typeof(ICommand),
                                    declaringType: typeof(ExtendedFrame),
                                    defaultValue: default(ICommand));

        /// <summary>
        /// Gets or sets the command to invoke when the frame is swiped right.
        /// </summary>
        /// <value>The command.</value>
        public ICommand SwipeRightCommand
        {
            // Returns null until a command is set or bound, which OnRightSwipe checks before
            // running it.
            get { return (ICommand)GetValue(SwipeRightCommandProperty); }
            set { SetValue(SwipeRightCommandProperty, value); }
        }

        /// <summary>
        /// Bindable property for property CornerRadius
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(
                propertyName: nameof(CornerRadius),
                returnType: typeof(int),
                declaringType: typeof(ExtendedFrame),
                defaultValue: 0);

        /// <summary>
        /// Separate from BorderRadius and starting at 0; nothing in this class relates the two
        /// values.
        /// </summary>
        public int CornerRadius
        {
            get { return (int)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// Bindable property for property IsListElement
        /// </summary>
        public static readonly BindableProperty IsListElementProperty =
            BindableProperty.Create(
                propertyName: nameof(IsListElement),
                returnType: typeof(bool),
                declaringType: typeof(ExtendedFrame),
                defaultValue: false);

        /// <summary>
        /// Defaults to false and is only stored here; nothing in this class reads it.
        /// </summary>
        public bool IsListElement
        {
            get { return (bool)GetValue(IsListElementProperty); }
            set { SetValue(IsListElementProperty, value); }
        }

        /// <summary>
        /// Bindable property for property CanBePressedProperty
        /// </summary>
        public static readonly BindableProperty CanBePressedProperty =
            BindableProperty.Create(
                propertyName: nameof(CanBePressed),
                returnType: typeof(bool),
                declaringType: typeof(ExtendedFrame),
                defaultValue: false);

        /// <summary>
        /// Defaults to false; OnTouchBegan does not consult it, so a touch is logged whether or not
        /// this is set.
        /// </summary>
        public bool CanBePressed
        {
            get { return (bool)GetValue(CanBePressedProperty); }
            set { SetValue(CanBePressedProperty, value); }
        }

        #endregion

        #region Events

        /// <summary>
        /// Runs the bound swipe command with a null parameter; with no command bound, the call does
        /// nothing.
        /// </summary>
        public void OnRightSwipe()
        {
            if (SwipeRightCommand != null)
            {
                // Execute is called without first asking CanExecute, so a bound command must cope
                // with being run in any state and with a null argument.
                SwipeRightCommand.Execute(null);
            }
        }

        public void OnTouchBegan()
        {
            Console.WriteLine("I'm touched!");
        }

        #endregion
    }
}
