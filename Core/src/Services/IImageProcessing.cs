/*
 * Declares asynchronous image shrinking bounded by a maximum height or width.
 */
using System.IO;
using System.Threading.Tasks;

namespace Core.Services
{
    public interface IImageProcessing
    {
        Task<Stream> ReduceImageSize(Stream image, int maxHeightOrWidth);
    }
}
