/*
 * Keeps a numeric entry's text starting with a plus sign: clearing the field refills it with +7,
 * and text without a leading plus gets one.
 */
using System;
using Xamarin.Forms;

namespace Core.Views
{
    public class PhoneEntry : ExtendedEntry
    {
        /// <summary>
        /// Text is set before the handler is attached, so the field starts empty rather than +7.
        /// </summary>
        public PhoneEntry()
        {
            Text = "";
            TextChanged += Handle_TextChanged;
            Keyboard = Keyboard.Numeric;
        }

        void Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (String.IsNullOrEmpty(e.NewTextValue))
            {
                // Deleting the last character of "+" leaves "+", but clearing longer text such as
                // "+7915" at once gives "+7".
                Text = e.OldTextValue == "+" ? "+" : "+7";
            }
            else
            {
                if (!e.NewTextValue.StartsWith("+"))
                {
                    if (e.NewTextValue.Contains("+"))
                    {
                        // A digit typed before the plus, as in "9+7", moves behind it: "+", '9'
                        // and "7" give "+97". Setting Text fires this handler again, but the new
                        // text starts with "+", so it stops there.
                        Text = $"+{e.NewTextValue[0]}{e.NewTextValue.Substring(2)}";
                    }
                    else
                    {
                        Text = $"+{e.NewTextValue}";
                    }
                }
            }
        }
    }
}
