/*
 * Android renderer for ExtendedEntry that sets up the native edit text once, when the element is
 * attached. It applies a length filter, the keyboard and input type, a border background, focus
 * colouring, padding, gravity, a font-scale-independent text size and an optional leading image,
 * in that order. Later, only focus changes are re-applied. Telephone keyboards attach a
 * TextChanged handler that reformats the digits as the user types. A Next return key attaches an
 * EditorAction handler that moves focus to NextControl.
 */
using System;
using System.ComponentModel;
using Core.Helpers;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views.InputMethods;
using Android.Widget;
using Core.Droid;
using Core.Droid.Helpers;
using Core.Logging;
using Core.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using _Color = Xamarin.Forms.Color;
using AView = Android.Views.View;
using static Android.Views.View;
using Android.Runtime;
using FButton = Xamarin.Forms.Button;
using FFormsEditText = Xamarin.Forms.Platform.Android.FormsEditText;
using System.Text.RegularExpressions;
using Resource = Core.Droid.Resource;

[assembly: ExportRenderer(typeof(ExtendedEntry), typeof(ExtendedEntryRenderer))]
namespace Core.Droid
{
    public class ExtendedEntryRenderer : EntryRenderer
    {
        public ExtendedEntryRenderer(Context cont) : base(cont)
        {
        }



        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // The cast assumes the element is an ExtendedEntry, which the ExportRenderer
            // registration ensures.
            var view = (ExtendedEntry)Element;
            SetMaxLength(view);
            SetKeyboard(view);
            SetBorder(view);
            SetFocused(view);

            //set padding
            Control.SetPadding(20, 5, 5, 5);
            Control.Gravity = Android.Views.GravityFlags.CenterVertical;
            // Android applies the user's font scale to sp text sizes, so dividing by it first
            // cancels that scale: FontSize 16 with FontScale 1.25 gives 12.8, which displays at
            // the size of 16.
            Control.TextSize = (float)Element.FontSize / Context.Resources.Configuration.FontScale;

            // These run after the bordered defaults and override their gravity and padding, so the
            // order matters.
            if (!view.HasBorder)
            {
                Control.Gravity = Android.Views.GravityFlags.CenterHorizontal;
                Control.SetPadding(5, 5, 5, 5);
            }

            //Add the Image
            var imageSource = (Element as ExtendedEntry).Image;
            var drawable = GetDrawable(imageSource);

            if (drawable != null)
            {
                // The relative variant puts the image at the start side, which is left for
                // left-to-right text and right for right-to-left.
                Control.SetCompoundDrawablesRelativeWithIntrinsicBounds(drawable, null, null, null);
                Control.CompoundDrawablePadding = DisplayHelper.ConvertToPixels(15);
            }

            _ = e.NewElement;
        }

        public static float DpToPixels(Android.Content.Context context, float valueInDp)
        {
            var metrics = context.Resources.DisplayMetrics;
            // Converts density-independent pixels to pixels: 10 dp at a display density of 2.0
            // gives 20 px.
            return Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, valueInDp, metrics);
        }


        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            var nativeEntry = (ExtendedEntry)Element;

            // Only focus changes are handled here; other properties keep the values applied when
            // the element was attached.
            if (e.PropertyName == VisualElement.IsFocusedProperty.PropertyName)
            {
                SetFocused(nativeEntry);
            }
        }

        void SetFocused(ExtendedEntry view)
        {
            // The background depends only on HasBorder, so both focus branches set the same
            // drawable and focus changes only the text colour.
            var drawable = view.HasBorder == true
                ? Resource.Drawable.RoundedCornerEntry
                : Resource.Drawable.LoginEntryBack;

            if (view.IsFocused)
            {
                view.TextColor = _Color.FromHex("#BB5353");
                var text = view.Text;
                Control.SetBackgroundResource(drawable);

                if (!string.IsNullOrEmpty(text))
                {
                    // Passing through an empty value raises a Text change even though the final
                    // text is the same as before.
                    view.Text = "";
                    view.Text = text;
                }
            }
            else
            {
                view.TextColor = _Color.Black;
                Control.SetBackgroundResource(drawable);
            }
        }

        void SetBorder(ExtendedEntry view)
        {
            if (view.HasBorder)
            {
                Control.SetBackgroundResource(Resource.Drawable.RoundedCornerEntry);
            }
        }

        void SetMaxLength(ExtendedEntry view)
        {
            // Replaces any existing input filters with one that truncates input longer than
            // MaxLength.
            Control.SetFilters(new Android.Text.IInputFilter[]{
            new Android.Text.InputFilterLengthFilter(view.MaxLength)});
        }

        void ChangeReturnKeyType(object sender, TextView.EditorActionEventArgs e)
        {
            try
            {
                // Only the Next action is handled. An IFocusable NextControl takes priority over a
                // plain VisualElement. Setting Handled stops Android's default next-field search
                // from also running.
                if (e.ActionId == ImeAction.Next && Element is ExtendedEntry)
                {
                    var view = Element as ExtendedEntry;

                    if (view.NextControl != null)
                    {
                        if (view.NextControl is IFocusable)
                        {
                            (view.NextControl as IFocusable).SetFocus();
                            e.Handled = true;
                        }
                        else
                        {
                            var nextINPUT = view.NextControl as VisualElement;
                            if (nextINPUT != null)
                            {
                                nextINPUT.Focus();
                                e.Handled = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while moving focus is logged and swallowed instead of crashing the
                // input handler.
                Logger.LogException(ex);
            }
        }

        void ValidatePhoneNumber(object sender, EventArgs e)
        {
            var editText = sender as FFormsEditText;
            string phone = editText.Text;

            // Null text, or text containing any letter, is left exactly as typed.
            if (phone != null && !Regex.IsMatch(phone, "[a-zA-Z]")) //has no characters
            {
                // Strips every non-digit, so "(555) 123" becomes "555123".
                string digits = Regex.Replace(phone, @"\D", "");

                if (digits.Length <= 3)
                {
                    // Writing Text raises TextChanged again, so the handler is detached around the
                    // write to avoid re-entering itself.
                    editText.TextChanged -= ValidatePhoneNumber;
                    editText.Text = digits;
                    // Moves the caret to the end, because replacing the whole text would otherwise
                    // move it.
                    editText.SetSelection(editText.Text.Length);
                    editText.TextChanged += ValidatePhoneNumber;
                }
                else if (digits.Length <= 7)
                {
                    editText.TextChanged -= ValidatePhoneNumber;
                    // Four to seven digits: "5551234" becomes "555-1234".
                    editText.Text = string.Format("{0}-{1}", digits.Substring(0, 3), digits.Substring(3));
                    editText.SetSelection(editText.Text.Length);
                    editText.TextChanged += ValidatePhoneNumber;
                }
                else if (digits.Length <= 10) // 7 + 3 = 10
                {
                    editText.TextChanged -= ValidatePhoneNumber;
                    // Eight to ten digits: "5551234567" becomes "555-123-4567".
                    editText.Text = string.Format("{0}-{1}-{2}", digits.Substring(0, 3), digits.Substring(3, 3), digits.Substring(6));
                    editText.SetSelection(editText.Text.Length);
                    editText.TextChanged += ValidatePhoneNumber;
                }
                else //greater than 10, so it has a country code
                {

                    editText.TextChanged -= ValidatePhoneNumber;
                    // More than ten digits: the first digit is treated as a country code, so
                    // "15551234567" becomes "+1 555-123-4567". Any digits after the eleventh stay
                    // in the last group.
                    editText.Text = string.Format("+{0} {1}-{2}-{3}", digits.Substring(0, 1), digits.Substring(1, 3), digits.Substring(4, 3), digits.Substring(7));
                    editText.SetSelection(editText.Text.Length);
                    editText.TextChanged += ValidatePhoneNumber;
                }
            }
        }

        private void SetKeyboard(ExtendedEntry view)
        {
            // Each later matching condition overwrites InputType, and password entries keep the
            // input type set by the base renderer.
            if (view.DisableSpellcheck && view.IsPassword == false)
            {
                Control.InputType = InputTypes.ClassText | InputTypes.TextFlagNoSuggestions;
            }

            if (view.Keyboard == Keyboard.Telephone && view.IsPassword == false)
            {
                Control.InputType = InputTypes.ClassPhone;
            }

            if (view.Keyboard == Keyboard.Numeric && view.IsPassword == false)
            {
                Control.InputType = InputTypes.ClassNumber;
            }

            if (view.Keyboard == Keyboard.Telephone)
            {
                // Formats any text already present. Control is passed as the sender, and the null
                // event args are not read.
                ValidatePhoneNumber(Control, null);
                Control.TextChanged += ValidatePhoneNumber;
            }
            else
            {
                // Removing the handler keeps a non-telephone entry from reformatting its text.
                Control.TextChanged -= ValidatePhoneNumber;
            }

            if (view.ReturnKeyType == ReturnKeyType.Next)
            {
                Control.ImeOptions = ImeAction.Next;
                Control.EditorAction += ChangeReturnKeyType;
            }
            else
            {
                Control.EditorAction -= ChangeReturnKeyType;
            }
        }

        private void SetAutoCaps(ExtendedEntry view)
        {
            // Capitalisation flags apply only to non-password text keyboards; telephone and
            // numeric inputs are left alone.
            if (view.Keyboard != Keyboard.Telephone && view.Keyboard != Keyboard.Numeric && view.IsPassword == false)
            {
                if (view.AutoCaps == AutoCapitalizationType.AllCharacters)
                {
                    // OR-ing adds the flag to the existing class and flags instead of replacing
                    // them.
                    Control.InputType |= InputTypes.TextFlagCapCharacters;
                }
                else if (view.AutoCaps == AutoCapitalizationType.Sentences)
                {
                    Control.InputType |= InputTypes.TextFlagCapSentences;
                }
                else if (view.AutoCaps == AutoCapitalizationType.Words)
                {
                    Control.InputType |= InputTypes.TextFlagCapWords;
                }
                else if (view.AutoCaps == AutoCapitalizationType.None)
                {
                    if (view.DisableSpellcheck)
                    {
                        Control.InputType = InputTypes.ClassText | InputTypes.TextFlagNoSuggestions;
                        return;
                    }
                    else if (view.Keyboard == Keyboard.Email)
                    {
                        Control.InputType = InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
                    }
                    else
                    {
                        Control.InputType = InputTypes.ClassText;
                    }
                }
            }
        }

        BitmapDrawable GetDrawable(string imagePath)
        {
            // A null result means no image, so the entry is shown without a leading drawable.
            var drawable = ResourceManager.GetDrawable(Resources, imagePath);

            if (drawable == null)
            {
                return null;
            }

            // The cast assumes a bitmap resource. The image is rescaled with filtering to 35 by 35
            // pixels and aligned right within its bounds.
            var bitmap = ((BitmapDrawable)drawable).Bitmap;
            return new BitmapDrawable(Resources, Bitmap.CreateScaledBitmap(bitmap, 35, 35, true)) { Gravity = Android.Views.GravityFlags.Right };
        }
    }
}
