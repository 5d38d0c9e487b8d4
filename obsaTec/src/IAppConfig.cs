/*
 * Read-only app settings: title, sender id, hub connection strings, privacy policy string, host
 * configuration and four theme colors, all exposed through getters only.
 */
using obsaTec.Services;
using Xamarin.Forms;

namespace obsaTec
{
    public interface IAppConfig
    {
        string Title { get; }
        string SenderId { get; }
        string HubConnectionString { get; }
        string HubConnectionName { get; }

        string PrivacyPolicy { get; }
        DefaultHostConfig HostConfig { get; }

        Color Primary { get; }
        Color Secondary { get; }
        Color Tertiary { get; }
        Color Gray { get; } 
    }
}
