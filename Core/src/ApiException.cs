using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Core
{
    /// <summary>
    /// A failed HTTP response: its status and its body, which callers parse as JSON.
    /// </summary>
    public class ApiException : Exception
    {
        public HttpStatusCode StatusCode { get; private set; }

        public string Content { get; private set; }

        ApiException(HttpStatusCode statusCode, string content)
            : base("Response status " + (int)statusCode)
        {
            StatusCode = statusCode;
            Content = content;
        }

        public static async Task<ApiException> Create(HttpResponseMessage response)
        {
            var content = response.Content == null ? null : await response.Content.ReadAsStringAsync();
            return new ApiException(response.StatusCode, content);
        }
    }
}
