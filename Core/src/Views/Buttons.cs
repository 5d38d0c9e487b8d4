/*
 * Defines enums for button styles, text orientation, thumb position, text templates, return key
 * type and auto-capitalization; only Thumb and TextTemplateEnum give explicit values.
 */
using Xamarin.Forms;

namespace Core.Views
{
    public enum TextualButtonStyleEnum
    {
        Blue,
        White,
        Gray,
        LightGray,
        None
    }

    public enum ButtonTextOrientation
    {
        RightBottom, None
    }

    public enum Thumb
    {
        Upper = 0,
        Lower = 1
    }

    public enum TextTemplateEnum
    {
        Phone = 0,
        None
    }

    public enum ReturnKeyType
    {
        Next, Done
    }

    public enum AutoCapitalizationType
    {
        None, Words, Sentences, AllCharacters
    }
}
