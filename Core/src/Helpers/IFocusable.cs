/*
 * Declares a single method through which an implementer is given focus.
 */
namespace Core.Helpers
{
    public interface IFocusable
    {
        void SetFocus();
    }
}
