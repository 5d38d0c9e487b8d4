/*
 * API reply whose Data is a ResponceResult carrying only a success flag.
 */
using Core;

namespace obsaTec.Models
{
    public class ResponceRes : BaseApiResponse
    {
        public ResponceResult Data { get; set; }
    }

    public class ResponceResult
    {
        public bool Success { get; set; }
    }
}
