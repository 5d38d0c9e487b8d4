/*
 * Plain JSON shapes. AuthError holds an OAuth-style error code and description. RawResultObject
 * holds a status, a success flag, a code and an undecoded string of data.
 */
using Core;
using Newtonsoft.Json;

namespace obsaTec.Models.APIModels
{
    public class AuthError
    {
        public string Error { get; set; }
        public string Error_description { get; set; }
    }

    public class RawResultObject
    {
        public int Status { get; set; }
        public bool Success { get; set; }
        public string Data { get; set; }

        public int Code { get; set; }
    }
}
