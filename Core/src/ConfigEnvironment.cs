/*
 * Enumerates the configuration environments, each with a fixed numeric value.
 */
namespace Core
{
    public enum ConfigEnvironment
    {
        Production = 0,
        Test = 1,
        Debug = 2,
        SmartRU = 3
    }
}
