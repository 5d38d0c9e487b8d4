/*
 * Declares a keyed property store: class instances are saved and read as whole objects, generic
 * values are read with an optional default, keys can be deleted, and typed getters cover bool,
 * int, long, string and double.
 */
using Xamarin.Forms;

namespace Core.Services
{
    public interface IAppPropertyStore
    {
        void SaveObject<T>(string key, T Value) where T : class;

        T GetObject<T>(string key) where T : class;

        void Delete(string key);

        T GetValueOrDefault<T>(string key, T defaultValue = default(T));
        void Save<T>(string key, T Value);

        bool GetBool(string key);
        int GetInt(string key);
        long GetLong(string key);
        string GetString(string key);
        double GetDouble(string key);
    }
}
