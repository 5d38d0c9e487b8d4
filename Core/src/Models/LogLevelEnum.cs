/*
 * Log levels run from Info at 0 to Error at 3; Preserve keeps every member from linker removal.
 */
using Xamarin.Forms.Internals;

namespace Core.Models
{
    [Preserve(AllMembers = true)]
    public enum LogLevelEnum
    {
        Info = 0,
        Debug,
        Warning,
        Error
    }
}
