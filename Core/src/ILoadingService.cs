/*
 * Declares showing a loading message, which defaults to "Loading...", and hiding it.
 */
namespace Core
{
    public interface ILoadingService
    {
        void Show(string message = "Loading...");
        void Hide();
    }
}
