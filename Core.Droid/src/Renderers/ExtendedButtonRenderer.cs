/*
 * Android renderer that restyles a Forms button and replaces its press feedback. On attach it
 * removes padding, allows at most two lines of text and sizes the text against the system font
 * scale. For an ExtendedButton it can also paint a bordered vertical gradient, underline the text
 * and reformat phone numbers; the phone formatting runs again whenever Template or Text changes. A
 * Touch handler tracks the press through isTouchedDown and calls AnimateAlpha on press and on
 * release. AnimateAlpha either swaps in PressedColor or fades Opacity, and the handler raises the
 * click itself for quick releases.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Core.Droid.Helpers;
using Core.Views;
using System.ComponentModel;
using Android.Text.Method;
using Android.Graphics;
using Android.Views;
using System;
using System.Text.RegularExpressions;
using Core.Helpers;
using Android.Widget;

namespace Core.Droid.Renderers
{
    public class ExtendedButtonRenderer : Xamarin.Forms.Platform.Android.ButtonRenderer
    {
        /// <summary>
        /// True between a handled Down and its Up or Cancel. It stops repeated Down events from
        /// restarting the animation and ignores releases that had no press.
        /// </summary>
        private bool isTouchedDown;
        /// <summary>
        /// Background saved at press time, so a gradient background can be put back on release
        /// instead of a flat color.
        /// </summary>
        private Drawable releasedBackground;

        /// <summary>
        /// Milliseconds, compared against EventTime minus DownTime of the release.
        /// </summary>
        private const long ClickTimeThreshold = 400;
        private const uint AnimationDuration = 100;

        public ExtendedButtonRenderer(Context cont) : base(cont) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                // Detach from the old control's Touch event so a reused renderer does not run
                // ButtonTouch twice.
                Control.Touch -= ButtonTouch;
            }

            if (e.NewElement != null)
            {
                ExtendedButton view = e.NewElement as ExtendedButton;

                Control.SetPadding(0, 0, 0, 0);
                // A null TransformationMethod removes the default all-caps transform, so the text
                // shows as typed.
                Control.TransformationMethod = null;
                Control.SetMaxLines(2);

                // Android applies the user's font scale to sp sizes, and dividing by FontScale
                // cancels it. For example, FontSize 16 at scale 1.25 sets 12.8, which renders back
                // at 16.
                Control.TextSize =
                     (float)Element.FontSize /
                     Context.Resources.Configuration.FontScale;

                if (view != null)
                {
                    if (view.IsGradientBackground)
                    {
                        // BottomTop with BottomGradientColor listed first puts that color at the
                        // bottom edge, fading up to TopGradientColor.
                        var gradientDrawable = new GradientDrawable(GradientDrawable.Orientation.BottomTop,
                                new[] { (int)view.BottomGradientColor.ToAndroid(), (int)view.TopGradientColor.ToAndroid() });

                        var cornerRadius = DisplayHelper.ConvertToPixels((view as Button).CornerRadius);

                        gradientDrawable.SetGradientType(GradientType.LinearGradient);
                        gradientDrawable.SetCornerRadius(cornerRadius);
                        // The stroke width of 3 is in raw pixels, while the corner radius is
                        // converted from Forms units.
                        gradientDrawable.SetStroke(3, (view as Button).BorderColor.ToAndroid());
                        Control.Background = gradientDrawable;
                    }
                    if (view.UnderlineText)
                    {
                        Control.PaintFlags = Control.PaintFlags | PaintFlags.UnderlineText;
                    }

                    ValidatePhoneNumber(view);
                }

                var nativeButton = Control as Android.Widget.Button;

                if (this.Element.Font != Font.Default && nativeButton != null)
                {
                    nativeButton.Typeface = this.Element.Font.ToExtendedTypeface(this.Context);
                }

                Control.Touch += ButtonTouch;
            }
        }

        protected void ButtonTouch(object sender, Android.Views.View.TouchEventArgs touchEventArgs)
        {
            // Masking strips the pointer-index bits, so Down and Up compare cleanly for
            // multi-touch events too.
            var action = touchEventArgs.Event.Action & MotionEventActions.Mask;

            switch (action)
            {
                case MotionEventActions.Down:
                    if (!isTouchedDown)
                    {
                        isTouchedDown = true;
                        AnimateAlpha(true);
                    }
                    break;

                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    if (isTouchedDown)
                    {
                        isTouchedDown = false;
                        AnimateAlpha(false);

                        // Only a quick release counts as a click. A press held 400 ms or longer,
                        // or any Cancel, just ends the visual feedback.
                        if (action == MotionEventActions.Up && (touchEventArgs.Event.EventTime - touchEventArgs.Event.DownTime) < ClickTimeThreshold)
                            Control.PerformClick();
                    }
                    break;
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (Element is ExtendedButton view)
            {
                if (e.PropertyName == ExtendedButton.TemplateProperty.PropertyName || e.PropertyName == Button.TextProperty.PropertyName)
                {
                    ValidatePhoneNumber(view);
                }
            }
        }

        /// <summary>
        /// Rewrites Text only when Template is PhoneNumber and the text has no Latin letters. All
        /// non-digits are dropped first. Examples: 5551234 becomes 555-1234, 5551234567 becomes
        /// 555-123-4567, and 15551234567 becomes +1 555-123-4567. Every output reduces to the same
        /// digits and formats to itself, so the Text change it raises settles on the next pass.
        /// </summary>
        private void ValidatePhoneNumber(ExtendedButton view)
        {
            if (view.Template != TextTemplateEnum.PhoneNumber)
                return;

            var t = view.Text;

            if (t == null)
                return;

            var isPhone = !Regex.IsMatch(t, "[a-zA-Z]");

            if (!isPhone)
                return;

            var phone = Regex.Replace(t, @"\D", "");

            if (phone.Length <= 3)
            {
                view.Text = phone;
            }
            else if (phone.Length <= 7)
            {
                view.Text = $"{phone.Substring(0, 3)}-{phone.Substring(3)}";
            }
            else if (phone.Length <= 10)
            {
                view.Text = $"{phone.Substring(0, 3)}-{phone.Substring(3, 3)}-{phone.Substring(6)}";
            }
            else
            {
                view.Text = $"+{phone.Substring(0,1)} {phone.Substring(1, 3)}-{phone.Substring(4, 3)}-{phone.Substring(7)}";
            }
        }

        /// <summary>
        /// With a PressedColor set, a press swaps the background to PressedColor. A release
        /// restores the saved gradient or sets BackgroundColor, and the text is set to white in
        /// both cases. Without a PressedColor, Opacity fades from 1 to 0.5 on press and from 0.5
        /// back to 1 on release, with d running from 0 to 1 over AnimationDuration.
        /// </summary>
        private void AnimateAlpha(bool pressed)
        {
            var view = Element as ExtendedButton;

            if (view != null && view.PressedColor != Color.Default)
            {
                var color = pressed ? view.PressedColor : view.BackgroundColor;
                if (pressed)
                    releasedBackground = Control.Background;
                if (!pressed && view.IsGradientBackground && releasedBackground != null)
                    Control.Background = releasedBackground;
                else
                    Control.SetBackgroundColor(color.ToAndroid());
                SetTextColor(view);
            }
            else
            {
                Element.Animate("alpha", d =>
                {
                    // The element can be detached while the animation is still running.
                    if (Element != null)
                    {
                        Element.Opacity = pressed ? 1 - (d * 0.5) : .5 + (d * 0.5);
                    }
                },
                0,
                AnimationDuration,
                Easing.Linear);
            }
        }

        private void SetTextColor(ExtendedButton eb)
        {
            eb.TextColor = Color.White;
        }
    }
}
