/*
 * Declares keyed, typed load, save and delete operations, each with an optional directory.
 */
namespace SysaLix.EVSCore.Storage
{
    public interface IStorage
    {
        T Load<T>(string key, string dir = null);

        void Save<T>(string key, T data, string dir = null);

        bool Delete(string key, string dir = null);
    }
}
