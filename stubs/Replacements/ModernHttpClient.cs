// Replacement for ModernHttpClient (not served): the native handler hands on to HttpClientHandler.
using System.Net.Http;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
    }
}
