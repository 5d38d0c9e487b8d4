/*
 * Lets a page state whether its navigation bar should be hidden.
 */
namespace Core
{
    public interface IExtendedPage
    {
        bool HideNavigationBar { get; }
    }

}
