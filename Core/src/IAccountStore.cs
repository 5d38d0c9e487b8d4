/*
 * Declares generic get, save and delete of values addressed by a key plus a service id.
 */
namespace Core
{
    public interface IAccountStore
    {
        T Get<T>(string key, string serviceId);

        void Save<T>(string key, T account, string serviceId);

        void Delete(string key, string serviceId);
    }
}
