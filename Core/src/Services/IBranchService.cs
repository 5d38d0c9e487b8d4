/*
 * Declares a single logout operation with no arguments or result.
 */
namespace Core.Services
{
    public interface IBranchService
    {
        void Logout();
    }
}
