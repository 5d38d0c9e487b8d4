/*
 * Minimal reply shape: a success flag plus a raw string payload.
 */
namespace obsaTec.Models.APIModels
{
    public class StringResponse
    {
        public bool Success { get; set; }

        public string Data { get; set; }
    }
}
