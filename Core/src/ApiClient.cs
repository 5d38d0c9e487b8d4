/*
 * Wraps HttpClient for JSON REST calls against a base URL and returns ApiResponse<T> objects,
 * folding most exceptions into the response. The public *Async methods build the full URL and pass
 * it to a matching *WithRetries method. That method makes a fresh client through GetClient, with
 * the default headers and a bearer AuthToken. It repeats the request while the server answers 404,
 * and reissues it once if a 401 is followed by a successful RetryLogin. GetAsync, DeleteAsync,
 * PostAsync and PutAsync run inside Invoke, which checks connectivity first and hands each result
 * to HandleResponse; the form-posting methods and GetImageAsync skip Invoke.
 */
using System.Net.Http.Headers;
using System.IO;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Net.Http;
using System;
using ModernHttpClient;
using System.Net;
using System.Threading.Tasks;
using System.Collections;
using System.Linq;
using System.Reflection;
using Plugin.Connectivity;
using Core.Logging;

namespace Core
{
    /// <summary>
    /// Subclasses customize it through the virtual hooks GetDefaultHeaders, SetDefaultHeaders,
    /// HandleResponse and RetryLogin. The base versions add no extra headers, ignore responses and
    /// never log back in, so a 401 is returned as is.
    /// </summary>
    public class ApiClient
	{
		/// <summary>
		/// Set this to make the api log responses
		/// </summary>
		private static bool LogResponses = false;

		/// <summary>
		/// Prefix joined to every relative url with no separator added, so the relative url must
		/// supply any slash. With BaseUrl "base/", url "items/{0}" and argument 5, GetAsync
		/// requests "base/items/5".
		/// </summary>
		protected string BaseUrl;

		/// <summary>
		/// Each *WithRetries loop makes at most this many attempts.
		/// </summary>
		public const int RetryMax = 3;
		/// <summary>
		/// Client timeout in seconds applied by GetClient; PostWithRetries and PutWithRetries
		/// replace it with their timeout argument.
		/// </summary>
		public const int DefaultTimeoutInSeconds = 60;

		/// <summary>
		/// Only a null baseUrl falls back to the configured BaseConfig URL; an empty string is kept
		/// as given.
		/// </summary>
		public ApiClient (string baseUrl)
		{
            BaseUrl = baseUrl ?? BaseConfig.Instance.BaseUrl;
		}

        public ApiClient()
        {
            BaseUrl = BaseConfig.Instance.BaseUrl;
        }

        // User is authentiacted and we have their token
        public virtual void SetDefaultHeaders(HttpClient httpClient)
        {
            // GetClient calls this on each new client unless skipDefaultHeaders is set. Entries
            // from GetDefaultHeaders go in first, and a null or empty dictionary adds nothing.
            var headers = GetDefaultHeaders();
            if (headers != null && headers.Count > 0)
            {
                foreach (var headerKey in headers.Keys)
                {
                    httpClient.DefaultRequestHeaders.Add(headerKey, headers[headerKey]);
                }
            }

            // AuthToken is read when the client is created, so a token changed later reaches only
            // clients made after the change. A null or blank token leaves Authorization unset.
            if (!string.IsNullOrWhiteSpace(AuthToken))
            {
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AuthToken);
            }
        }

        /// <summary>
        /// Override point for extra headers sent with each request; the null returned here is
        /// treated by SetDefaultHeaders as no headers.
        /// </summary>
        public virtual Dictionary<string, string> GetDefaultHeaders ()
        {
            return null;
        }

		/// <summary>
		/// Implement this in the subclass if you want to intercept responses across the board
		/// </summary>
		/// <param name="resp"></param>
		/// <typeparam name="T"></typeparam>
		public virtual void HandleResponse<T>(ApiResponse<T> resp)
		{
            // Invoke calls this with every result from GetAsync, DeleteAsync, PostAsync and
            // PutAsync, including the offline response built when there is no connection.
            return;
		}

		/// <summary>
		/// Sent as a Bearer Authorization header by SetDefaultHeaders when not blank.
		/// </summary>
		public string AuthToken { get; set; }

        private string _deviceId;
        public string DeviceId
        {
            get {
                // if they have an IDeviceId implementation 
                if (String.IsNullOrWhiteSpace(_deviceId) && DependencyService.Get<IDeviceId>() != null)
                {
                    _deviceId = "";
                }
                return _deviceId;
            }
        }

		/// <summary>
		/// Builds a new HttpClient over the native message handler for each call of a *WithRetries
		/// method. It sets the default timeout and, unless skipped, the default and bearer headers.
		/// </summary>
		private HttpClient GetClient(bool skipDefaultHeaders = false)
		{
			var httpClient = new HttpClient(new NativeMessageHandler());
            httpClient.Timeout = TimeSpan.FromSeconds(DefaultTimeoutInSeconds); //Set the default timeout - can be overridden for post
			if (!skipDefaultHeaders)
			{
				SetDefaultHeaders(httpClient);
			}
            return httpClient;
        }

        /// <summary>
        /// Called after a 401 on the first pass of a *WithRetries method; returning true makes that
        /// method repeat the whole request once with a new client. Task.Yield only makes the base
        /// version complete asynchronously before it returns false.
        /// </summary>
        protected virtual async Task<bool> RetryLogin()
        {
            await Task.Yield();
            return false;
        }

        /// <summary>
        /// Runs func only when the device reports a connection. Otherwise it builds a failed
        /// response with NoNetwork set and no StatusCode, so the setter never touches Success. In
        /// both cases HandleResponse sees the result before it is returned.
        /// </summary>
        private async Task<ApiResponse<T>> Invoke<T>(Func<Task<ApiResponse<T>>> func)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var result = await func();
                HandleResponse(result);
                return result;
            }

            var response = new ApiResponse<T>
            {
                Data = default(T),
                Success = false,
                NoNetwork = true
            };
            HandleResponse(response);
            return response;
        }

		/// <summary>
		/// Do a GET request 
		/// </summary>
		/// <returns>The async.</returns>
		/// <param name="url">URL.</param>
		/// <param name="p">parameters to go in the url</param>
		/// <typeparam name="T">type of object returned</typeparam>
		public async Task<ApiResponse<T>> GetAsync<T>(string url, params object[] p)
        {
            // Every exception inside the lambda is logged and returned as a failed response
            // carrying whatever raw text was read, including deserialization errors and the
            // error-message exception below.
            return await Invoke(async () =>
            {
                string responseText = null;
                try
                {
                    var responseData = default(T);
                    // Placeholders in url are filled from p before BaseUrl is prepended, so braces
                    // in BaseUrl are never parsed; braces meant literally in url must be doubled.
                    var fullUrl = string.Format("{0}{1}", BaseUrl, string.Format(url, p));
                    var response = await GetWithRetries(fullUrl);

                    ApiException apiException = null;
                    // For a non-success status the body is not read here: ApiException.Create
                    // receives the response, responseText stays null and Data stays at default.
                    if (!response.IsSuccessStatusCode)
                    {
                        apiException = await ApiException.Create(response);
                    }
                    else
                    {
                        responseText = await response.Content.ReadAsStringAsync();

                        try
                        {
                            responseData = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(responseText);
                        }
                        catch (Exception)
                        {
                            // When the body will not deserialize as T, text before the first brace
                            // is dropped and the rest is read as an ErrorResponse. Its first
                            // message becomes an InvalidOperationException; otherwise the original
                            // exception is rethrown. Either way the outer catch stores the trimmed
                            // text as RawResult. Example: stray text followed by an object whose
                            // messages list starts with "Bad" yields an exception with message
                            // Bad. If the ErrorResponse parse itself throws, that exception is the
                            // one stored.
                            var jsonStart = responseText.IndexOf("{");
                            if (jsonStart > -1)
                            {
                                responseText = responseText.Substring(jsonStart);
                                var error = Newtonsoft.Json.JsonConvert.DeserializeObject<ErrorResponse>(responseText);
                                if (error?.messages != null && error.messages.Any()) throw new InvalidOperationException(error.messages[0]);
                            }
                            throw;
                        }
                    }
                    // Success is assigned before StatusCode, and the StatusCode setter overwrites
                    // it from ApiResponse.SuccessfulStatusCodes. So a 201 Created answer ends with
                    // Success false even though IsSuccessStatusCode was true.
                    return new ApiResponse<T>
                    {
                        Success = response.IsSuccessStatusCode,
                        Data = responseData,
                        RawResult = responseText,
                        StatusCode = response != null ? response.StatusCode : HttpStatusCode.BadGateway,
                        APIException = apiException
                    };
                }
                catch (Exception e)
                {
                    //Let the device log the exception
                    Logger.LogException(e, "GetAsync");
                    return new ApiResponse<T>
                    {
                        Exception = e,
                        Success = false,
                        RawResult = responseText
                    };
                }
            });
        }

        /// <summary>
        /// Unlike GetAsync, it skips the connectivity check and HandleResponse. It returns null for
        /// any non-success status, including the 408 that GetWithRetries substitutes when the
        /// request throws.
        /// </summary>
        public async Task<ImageSource> GetImageAsync(string url, params object[] p)
        {
            var fullUrl = string.Format("{0}{1}", BaseUrl, string.Format(url, p));
            var response = await GetWithRetries(fullUrl);

            if (!response.IsSuccessStatusCode)
                return null;
            // The body is buffered once so the stream factory below can build streams from it
            // repeatedly.
            var bytes = await response.Content.ReadAsByteArrayAsync();
            // The factory hands back a new stream over the same bytes on every call.
            return ImageSource.FromStream(() => new MemoryStream(bytes));
        }

        /// <summary>
        /// Repeats the GET only while the answer is 404, up to RetryMax attempts, and returns the
        /// last 404 if every attempt gets one; any other status ends the loop at once. Example:
        /// answers 404, 404, 200 make three calls and return the 200.
        /// </summary>
        public async Task<HttpResponseMessage> GetWithRetries(string fullUrl, int retries = RetryMax, bool SkipAuthFailureRetry = false, bool isRetryAfterLogin = false)
        {
            var client = GetClient();

            HttpResponseMessage response = null;
            for (int ii = 0; ii < RetryMax; ii++)
            {
                try
                {
                    response = await client.GetAsync(fullUrl);
                }
                catch (Exception e)
                {
                    //Let the device log the exception
                    Logger.LogException(e, "GetWithRetries");
                    // A thrown request is logged and replaced by a synthetic 408 response, and the
                    // break ends the loop, so a failure that throws is tried only once.
                    response = new HttpResponseMessage(HttpStatusCode.RequestTimeout);
                    break;
                }

                if (response != null && response.StatusCode != HttpStatusCode.NotFound)
                {
                    // Only answers that end the loop reach the report helper, which acts on 500
                    // alone.
                    TryLogFabricReport(response, fullUrl);
                    break;
                }
            }

            // The nested call passes isRetryAfterLogin true, which limits the login retry to one
            // level. SkipAuthFailureRetry lets callers get a 401 back without any login attempt.
            if (response != null && response.StatusCode == HttpStatusCode.Unauthorized && !isRetryAfterLogin && !SkipAuthFailureRetry)
            {
                if (await RetryLogin())
                {
                    // The nested call gets a new client from GetClient, so the headers and
                    // AuthToken are read again.
                    response = await GetWithRetries(fullUrl, retries, SkipAuthFailureRetry, true);
                }
            }

            return response;
        }

        /// <summary>
        /// Same flow as GetAsync, using DELETE through DeleteWithRetries, with url placeholders
        /// filled from p.
        /// </summary>
        public async Task<ApiResponse<T>> DeleteAsync<T>(string url, params object[] p)
		{
            return await Invoke(async () =>
            {
                string responseText = null;
                try
                {
                    var responseData = default(T);
                    var fullUrl = string.Format("{0}{1}", BaseUrl, string.Format(url, p));
                    var response = await DeleteWithRetries(fullUrl);

                    ApiException apiException = null;
                    if (!response.IsSuccessStatusCode)
                    {
                        apiException = await ApiException.Create(response);
                    }
                    else
                    {
                        responseText = await response.Content.ReadAsStringAsync();
                        try
                        {
                            responseData = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(responseText);

                        }
                        catch (Exception)
                        {
                            // Same fallback as GetAsync: the first message of an ErrorResponse
                            // found after the first brace becomes the exception message, else the
                            // original exception is rethrown.
                            var jsonStart = responseText.IndexOf("{");
                            if (jsonStart > -1)
                            {
                                responseText = responseText.Substring(jsonStart);
                                var error = Newtonsoft.Json.JsonConvert.DeserializeObject<ErrorResponse>(responseText);
                                if (error.messages.Count > 0) throw new InvalidOperationException(error.messages[0]);
                            }
                            throw;
                        }
                    }
                    return new ApiResponse<T>
                    {
                        Success = response.IsSuccessStatusCode,
                        Data = responseData,
                        RawResult = responseText,
                        StatusCode = response != null ? response.StatusCode : HttpStatusCode.BadGateway,
                        APIException = apiException
                    };
                }
                catch (Exception e)
                {
                    //Let the device log the exception
                    Logger.LogException(e, "DeleteAsync");
                    return new ApiResponse<T>
                    {
                        Exception = e,
                        Success = false,
                        RawResult = responseText
                    };
                }
            });
        }

        /// <summary>
        /// Matches GetWithRetries but sends DELETE, and never passes responses to
        /// TryLogFabricReport.
        /// </summary>
        public async Task<HttpResponseMessage> DeleteWithRetries(string fullUrl, int retries = RetryMax, bool SkipAuthFailureRetry = false, bool isRetryAfterLogin = false)
        {
            var client = GetClient();

            HttpResponseMessage response = null;
            for (int ii = 0; ii < RetryMax; ii++)
            {
                try
                {
                    response = await client.DeleteAsync(fullUrl);
                }
                catch (Exception e)
                {
                    //Let the device log the exception
                    Logger.LogException(e, "DeleteWithRetries");
                    response = new HttpResponseMessage(HttpStatusCode.RequestTimeout);
                    break;
                }

                if (response != null && response.StatusCode != HttpStatusCode.NotFound)
                {
                    break;
                }
            }

            if (response != null && response.StatusCode == HttpStatusCode.Unauthorized && !isRetryAfterLogin && !SkipAuthFailureRetry)
            {
                if (await RetryLogin())
                {
                    response = await DeleteWithRetries(fullUrl, retries, SkipAuthFailureRetry, true);
                }
            }

            return response;
        }

		/// <summary>
		/// Serializes data to JSON, or sends an empty body when data is null, with an
		/// application/json content type. It posts through PostWithRetries inside Invoke; unlike
		/// GetAsync, url is not run through string.Format.
		/// </summary>
		public async Task<ApiResponse<T>> PostAsync<T> (string url, object data)
		{
            return await Invoke(async () =>
            {
                // responseText starts empty rather than null, so a non-success status or an early
                // exception yields an empty RawResult.
                var responseText = string.Empty;
                try
                {

                    var fullUrl = string.Format("{0}{1}", BaseUrl, url);

                    var postData = new StringContent(data == null ? string.Empty : Newtonsoft.Json.JsonConvert.SerializeObject(data));

                    postData.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json");

                    var response = await PostWithRetries(fullUrl, postData, timeout: DefaultTimeoutInSeconds);
                    var result = default(T);
                    ApiException apiException = null;
                    if (!response.IsSuccessStatusCode)
                    {
                        apiException = await ApiException.Create(response);
                    }
                    else
                    {
                        responseText = await response.Content.ReadAsStringAsync();

                        // When T is string, the body is returned as is, so plain text that is not
                        // a quoted JSON string still becomes Data. For other types Json.NET parses
                        // it, and a parse failure goes to the catch.
                        if (typeof(T) == typeof(string))
                        {
                            result = (T)(object)responseText;
                        }
                        else
                        {
                            result = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(responseText);
                        }
                    }

                    // As in GetAsync, StatusCode is assigned last and decides Success.
                    return new ApiResponse<T>
                    {
                        Success = response.IsSuccessStatusCode,
                        Data = result,
                        RawResult = responseText,
                        StatusCode = response != null ? response.StatusCode : HttpStatusCode.BadGateway,
                        APIException = apiException
                    };
                }
                catch (Exception e)
                {
                    //Let the device log the exception
                    Logger.LogException(e, "PostAsync");
                    return new ApiResponse<T>
                    {
                        Exception = e,
                        Success = false,
                        RawResult = responseText
                    };
                }
            });
		}

        /// <summary>
        /// Builds form fields from the properties of dataObj marked with DataMemberAttribute, using
        /// the property name as key and ToString of the value. The query is lazy: values are read
        /// when FormUrlEncodedContent enumerates them inside the other overload's try, so a null
        /// value ends in a logged failed response. A null dataObj throws here, outside any try.
        /// </summary>
        public async Task<ApiResponse<T>> PostFormAsync<T>(string url, object dataObj)
        {
            var form =
                from p in dataObj.GetType().GetRuntimeProperties()
                where p.IsDefined(typeof (System.Runtime.Serialization.DataMemberAttribute), false)
                select new KeyValuePair<string, string>(p.Name, p.GetValue(dataObj).ToString());

            return await PostFormAsync<T>(url, form, timeout: DefaultTimeoutInSeconds);
        }

        /// <summary>
        /// Same property selection, except that null values are skipped; the fields go into the
        /// multipart body built by NonUrlEncodedFormHttpHelper, which enumerates them inside the
        /// other overload's try.
        /// </summary>
        public async Task<ApiResponse<T>> PostFormNoUrlEncodingAsync<T>(string url, object dataObj)
        {
            var form =
                from p in dataObj.GetType().GetRuntimeProperties()
                where p.IsDefined(typeof(System.Runtime.Serialization.DataMemberAttribute), false)
                where p.GetValue(dataObj) != null
                select new KeyValuePair<string, string>(p.Name, p.GetValue(dataObj, null).ToString());

            return await PostFormNoUrlEncodingAsync<T>(url, form);
        }

        /// <summary>
        /// Posts URL-encoded form fields and deserializes a success body as T. It does its own
        /// connectivity check instead of Invoke, so HandleResponse is never called, and the offline
        /// result carries ServiceUnavailable with NoNetwork set. isLogin is passed as
        /// SkipAuthFailureRetry, so a 401 here never triggers RetryLogin.
        /// </summary>
        public async Task<ApiResponse<T>> PostFormAsync<T>(string url, IEnumerable<KeyValuePair<string, string>> nameValueCollection, bool isLogin = false, int timeout = DefaultTimeoutInSeconds)
        {
            string responseText = null;
            try
            {
                if (!CrossConnectivity.Current.IsConnected)
                {
                    return new ApiResponse<T>
                    {
                        StatusCode = HttpStatusCode.ServiceUnavailable,
                        NoNetwork = true,
                        Success = false
                    };
                }

                var result = default(T);

                var fullUrl = string.Format("{0}{1}", BaseUrl, url);

                var postData = new FormUrlEncodedContent(nameValueCollection);

				var response = await PostWithRetries(fullUrl, postData, SkipAuthFailureRetry: isLogin, timeout:timeout);

                ApiException apiException = null;
                if (!response.IsSuccessStatusCode)
                {
                    apiException = await ApiException.Create(response);
                }
                else
                {
                    responseText = await response.Content.ReadAsStringAsync();
                    result = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(responseText);
                }

                // Success is not assigned here; it keeps the constructor's true until the
                // StatusCode setter replaces it from SuccessfulStatusCodes.
                return new ApiResponse<T>
                {
                    Data = result,
                    RawResult = responseText,
                    StatusCode = response != null ? response.StatusCode : HttpStatusCode.BadGateway,
                    APIException = apiException
                };
            }
            catch (Exception e)
            {
                //Let the device log the exception
                Logger.LogException(e, "PostFormAsync");
                return new ApiResponse<T>
                {
                    Exception = e,
                    Success = false,
                    RawResult = responseText
                };
            }
        }

        /// <summary>
        /// Posts a hand-built multipart body with the default timeout, without a connectivity check
        /// or a HandleResponse call.
        /// </summary>
        public async Task<ApiResponse<T>> PostFormNoUrlEncodingAsync<T>(string url, IEnumerable<KeyValuePair<string, string>> nameValueCollection, bool isLogin = false)
		{
            string responseText = string.Empty;
            try
            {
                var result = default(T);

                var fullUrl = string.Format("{0}{1}", BaseUrl, url);

			    var postData = NonUrlEncodedFormHttpHelper.GetNonUrlEncodedContent(nameValueCollection);

				var response = await PostWithRetries(fullUrl, postData, SkipAuthFailureRetry: isLogin);

                ApiException apiException = null;

                if (!response.IsSuccessStatusCode)
                {
                    apiException = await ApiException.Create(response);
                }
                else
                {
                    responseText = await response.Content.ReadAsStringAsync();
                    try
                    {
                        result = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(responseText);
                    }
                    catch
                    {
                        // A success body that will not deserialize as T is reported through an
                        // ApiException built from the response, while StatusCode and Success still
                        // follow the HTTP status.
                        apiException = await ApiException.Create(response);
                    }
                }

                return new ApiResponse<T>
                {
                    Data = result,
                    RawResult = responseText,
                    StatusCode = response != null ? response.StatusCode : HttpStatusCode.BadGateway,
                    APIException = apiException
                };
            }
            catch (Exception e)
            {
                Logger.LogException(e, "PostFormNoUrlEncodingAsync");
                return new ApiResponse<T>
                {
                    Exception = e,
                    Success = false,
                    RawResult = responseText
                };
            }
        }


		/// <summary>
		/// Same attempt loop and single login retry as GetWithRetries. It adds a per-call timeout
		/// and an option to build the client without the default and bearer headers.
		/// </summary>
		public async Task<HttpResponseMessage> PostWithRetries(string fullUrl, HttpContent content, int retries = RetryMax, bool SkipAuthFailureRetry = false, bool isRetryAfterLogin = false, int timeout = DefaultTimeoutInSeconds, bool skipDefaultHeaders=false)
		{
		    var client = GetClient(skipDefaultHeaders: skipDefaultHeaders);
			// Replaces the default timeout set in GetClient.
			client.Timeout = TimeSpan.FromSeconds(timeout);

			HttpResponseMessage response = null;
			for (int ii = 0; ii < RetryMax; ii++)
			{
                try
                {
					response = await client.PostAsync(fullUrl,content);
				}
				catch (Exception e)
				{
                    //Let the device log the exception
                    Logger.LogException(e, "PostWithRetries");
                    response = new HttpResponseMessage(HttpStatusCode.RequestTimeout);
					break;
				}

				if (response.StatusCode != HttpStatusCode.NotFound)
				{
					TryLogFabricReport(response, fullUrl);
                    break;
				}
			}

            if (response.StatusCode == HttpStatusCode.Unauthorized && !isRetryAfterLogin && !SkipAuthFailureRetry)
            {
                if (await RetryLogin())
                {
                    // The nested call passes skipDefaultHeaders false, so the repeat after login
                    // carries the default and bearer headers even when the first attempt skipped
                    // them.
                    response = await PostWithRetries(fullUrl, content, retries, SkipAuthFailureRetry, true, timeout, false);
                }
            }
			
			return response;
		}

        /// <summary>
        /// Put counterpart of PostWithRetries. Its catch has no break, but the synthetic 408 is not
        /// 404, so the check below still ends the loop after one failed attempt.
        /// </summary>
        public async Task<HttpResponseMessage> PutWithRetries(string fullUrl, HttpContent content, int retries = RetryMax, bool SkipAuthFailureRetry = false, bool isRetryAfterLogin = false, int timeout = DefaultTimeoutInSeconds)
	    {
            var client = GetClient();
            client.Timeout = TimeSpan.FromSeconds(timeout);

            HttpResponseMessage response = null;
            for (int ii = 0; ii < RetryMax; ii++)
            {
                try
                {
                    response = await client.PutAsync(fullUrl, content);
                }
                catch (Exception e)
                {
                    //Let the device log the exception
                    Logger.LogException(e, "PutWithRetries");
                    response = new HttpResponseMessage(HttpStatusCode.RequestTimeout);
                }

                if (response.StatusCode != HttpStatusCode.NotFound)
                {
                    TryLogFabricReport(response, fullUrl);
                    break;
                }
            }

            if (response.StatusCode == HttpStatusCode.Unauthorized && !isRetryAfterLogin && !SkipAuthFailureRetry)
            {
                if (await RetryLogin())
                {
                    response = await PutWithRetries(fullUrl, content, retries, SkipAuthFailureRetry, true, timeout);
                }
            }

            return response;
            }

        /// <summary>
        /// For a 500 response it throws and catches an HttpRequestException to have an exception
        /// object to report. It then logs a status message, records the url under the key "url" and
        /// logs the exception through FabricSharedService; other statuses do nothing. The GET, POST
        /// and PUT retry loops call it.
        /// </summary>
        private void TryLogFabricReport(HttpResponseMessage response, string url)
        {
            try
            {
                if (response.StatusCode == HttpStatusCode.InternalServerError)
                {
                    throw new HttpRequestException();
                }
            }
            catch (HttpRequestException e)
            {
                FabricSharedService.Instance.Log("Status: 500 Internal server error");
                FabricSharedService.Instance.SetString("url", url);
                FabricSharedService.Instance.LogException(e);
            }
        }

		/// <summary>
		/// Same as PostAsync but sends PUT through PutWithRetries.
		/// </summary>
		public async Task<ApiResponse<T>> PutAsync<T> (string url, object data)
		{
            return await Invoke(async () =>
            {
                // responseText starts null here, unlike PostAsync, so a failed PUT has a null
                // RawResult.
                string responseText = null;
                try
                {
                    var fullUrl = string.Format("{0}{1}", BaseUrl, url);

                    var postData = new StringContent(data == null ? string.Empty : Newtonsoft.Json.JsonConvert.SerializeObject(data));

                    postData.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json");

                    var response = await PutWithRetries(fullUrl, postData, timeout: DefaultTimeoutInSeconds);
                    var result = default(T);
                    ApiException apiException = null;

                    if (!response.IsSuccessStatusCode)
                    {
                        apiException = await ApiException.Create(response);
                    }
                    else
                    {
                        responseText = await response.Content.ReadAsStringAsync();

                        if (typeof(T) == typeof(string))
                        {
                            result = (T)(object)responseText;
                        }
                        else
                        {
                            result = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(responseText);
                        }
                    }

                    return new ApiResponse<T>
                    {
                        Success = response.IsSuccessStatusCode,
                        Data = result,
                        RawResult = responseText,
                        StatusCode = response != null ? response.StatusCode : HttpStatusCode.BadGateway,
                        APIException = apiException
                    };
                }
                catch (Exception e)
                {
                    //Let the device log the exception
                    Logger.LogException(e, "PutAsync");
                    return new ApiResponse<T>
                    {
                        Exception = e,
                        Success = false,
                        RawResult = responseText
                    };
                }
            });
        }

		/// <summary>
		/// Shape of an error body used by GetAsync and DeleteAsync when a success response fails to
		/// deserialize as T; only messages is read, and its first entry becomes the exception
		/// message.
		/// </summary>
		private class ErrorResponse
		{
			public List<string> messages {get;set;}

			public bool isSuccessful { get; set; } = true;
		}
    }
}
