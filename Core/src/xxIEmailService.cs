/*
 * Declares a can-send flag and draft display for a single recipient or for to, cc and bcc lists.
 */
using Core;
using Core.Services;

namespace Core
{
    public interface xxIEmailService
    {
        bool CanSend { get; }

        void ShowDraft(string subject, string body, bool html, string to);
        void ShowDraft(string subject, string body, bool html, string[] to, string[] cc, string[] bcc);
    }
}
