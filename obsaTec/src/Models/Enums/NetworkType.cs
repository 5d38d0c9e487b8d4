/*
 * Network kinds with explicit values; None is 0, the default when unset.
 */
namespace obsaTec.Models.Enums
{
    public enum NetworkType
    {
        None = 0,
        WiFi = 1,
        _3G = 2,
        _4G = 3,
        LAN = 4
    }
}
