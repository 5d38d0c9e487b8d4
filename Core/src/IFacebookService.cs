/*
 * Declares an asynchronous share of a ShareItem that yields a ShareResult.
 */
using System.Threading.Tasks;

namespace Core
{
    public interface IFacebookService
    {
        Task<ShareResult> Share(ShareItem shareItem);
    }
}
