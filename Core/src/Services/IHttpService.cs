/*
 * Declares HTML decoding and URL encoding of strings.
 */
namespace Core.Services
{
    public interface IHttpService
    {
        string HtmlDecode(string html);
        string UrlEncode(string text);
    }
}
