/*
 * Defines the result objects ApiClient returns. ApiResponse holds the transport outcome (success
 * flag, status, raw body, offline flag and exceptions), and its StatusCode setter recomputes
 * Success from a fixed list of codes. ApiResponse<T> adds the deserialized Data, and its
 * CheckResult also fails the result when Data is null or is a BaseApiResponse reporting failure.
 * BaseApiResponse and its subclasses are body types that carry their own Success flag.
 */
using System.Collections.Generic;
using System.Net;
using Core.Logging;
using Newtonsoft.Json;
using Xamarin.Forms;
using System;

namespace Core
{
    public class ApiResponse
    {
        /// <summary>
        /// The only codes counted as success by the StatusCode setter and isSuccessful, so 201
        /// Created counts as failure. The list is public, static and mutable, so changing it
        /// affects every later status assignment.
        /// </summary>
        public static List<HttpStatusCode> SuccessfulStatusCodes = new List<HttpStatusCode> {
            HttpStatusCode.Accepted,
            HttpStatusCode.Continue,
            HttpStatusCode.NoContent,
            HttpStatusCode.OK
        };

        public ApiResponse()
        {
            // A response starts successful, so one whose StatusCode is never set keeps Success
            // true unless a caller sets it false.
            Success = true;
        }

        public bool Success { get; set; }

        public bool NoNetwork { get; set; }

        private HttpStatusCode statusCode;
        public HttpStatusCode StatusCode {
            // Each assignment overwrites Success, so in an object initializer any Success written
            // before StatusCode is discarded.
            set {
                statusCode = value;
                Success = SuccessfulStatusCodes.Contains(statusCode);
            }
            get {
                 return statusCode;
            }
        }

        public static bool isSuccessful(HttpStatusCode statusCode)
        {
            return SuccessfulStatusCodes.Contains(statusCode);
        }

        public string RawResult { get; set; }

        public List<string> Errors { get; set; }

        public ApiException APIException { get; set; }

        public Exception Exception { get; set; }

        /// <summary>
        /// Returns default unless the response has failed and has a raw body. In that case it tries
        /// to read that body as T2, and logs and returns default if parsing throws.
        /// </summary>
        public virtual T2 CheckResult<T2>()
        {
            T2 result = default(T2);

            if (!this.Success)
            {
                if (this.RawResult != null)
                {
                    try
                    {
                        result = JsonConvert.DeserializeObject<T2>(this.RawResult);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException(ex);
                    }
                }
            }

            return result;
        }
    }

    public class ApiResponse<T> : ApiResponse
	{
		public T Data {get;set;}

        public override T2 CheckResult<T2>()
        {
            // This override changes Success itself before delegating: a null Data fails the
            // response, and a BaseApiResponse Data replaces Success with its own flag. Example:
            // HTTP 200 with a Data whose Success is false leaves this.Success false afterwards,
            // and RawResult is then parsed as T2.
            this.Success = this.Success && this.Data != null;

            if (this.Success && this.Data is BaseApiResponse)
            {
                this.Success = (this.Data as BaseApiResponse).Success;
            }

            return base.CheckResult<T2>();
        }
	}

    public class BaseApiResponse
    {
        public BaseApiResponse()
        {
        }

        public bool Success { get; set; }
    }

    public class BaseApiResponse<T> : BaseApiResponse
    {
        public BaseApiResponse()
        {
        }

        public T Data { get; set; }
    }

    public class PagedApiResponse<T> : BaseApiResponse<T>
    {
        public PagedApiResponse()
        {
        }

        public int Page { get; set; }
        public int Total { get; set; }
        public int Count { get; set; }
    }
}
