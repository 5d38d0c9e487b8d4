/*
 * Declares a service that reports the current CultureInfo and applies the locale setting.
 */
#pragma warning disable CS0168 // Variable is declared but never used
#pragma warning disable CS0108 

using System.Globalization;

namespace Core
{
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();

        void SetLocale();
    }
}
